/*
 * Runs a clothing-sorting puzzle with four colored boxes mapped to the four directions. Awake
 * loads the clothing icons and gives the box renderers the four sort colors in random order.
 * OpenPrompt shows a random icon in a random sort color and sets the remaining count. While the
 * puzzle is open, a direction press that matches the item's color draws the next item, and a
 * mismatch fails. The count lives in _amountText itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Briletia.Extensions;
using Briletia.Sound;

// Sort clothings into boxes
public class Puzzle_Sort : Puzzle
{
		Sprite[] _clothingSprites;

		[SerializeField] SpriteRenderer _itemSprite;		// The itemSpriteprefab
		[SerializeField] SpriteRenderer[] _itemColors; // The colours for item needed, ordered as (Left, Up, Right, Down)
		[SerializeField] int _itemAmount;				// Amount of item needed pages
		[SerializeField] TextMesh _amountText;			// How much item left on prompt
		
		[Header("Sounds")]
		[SerializeField] SoundEffect _itemSortedSound;
		
		int[] _itemColorId = new int[4];
		Color[] _sortColors = new Color[] { new Color32(255, 0, 0, 100), new Color32(255, 255, 0, 100), new Color32(0, 255, 0, 100), new Color32(0, 0, 255, 100) };

		const int LEFT_INDEX = 0;
		const int UP_INDEX = 1;
		const int RIGHT_INDEX = 2;
		const int DOWN_INDEX = 3;

		int CurrentAmount
		{
			// The text is parsed back on every read, so it must only ever hold a number.
			get => int.Parse(_amountText.text);
			set => _amountText.text = value.ToString();
		}

		protected override void OpenPrompt()
		{
			_itemSprite.sprite = GetRandomClothingSprite();
			_itemSprite.color = GetRandomColor();
			CurrentAmount = _itemAmount;
		}

		protected override void ClosePrompt()
		{
			
		}

		protected override void Awake()
		{
			base.Awake();
			
			_clothingSprites = Resources.LoadAll<Sprite>("ClothingIcons/");

			SortColors();
		}

		protected override void Update()
		{
			base.Update();
			if(!IsOpen)
				return;


			// If several directions are pressed in one frame, Up wins over Down, then Left, then
			// Right.
			int sortDir = -1;
			if(_player.Controls.GetKeyDown(PlayerControls.Up))
			{
				sortDir = UP_INDEX;
			}
			else if(_player.Controls.GetKeyDown(PlayerControls.Down))
			{
				sortDir = DOWN_INDEX;
			}
			else if(_player.Controls.GetKeyDown(PlayerControls.Left))
			{
				sortDir = LEFT_INDEX;
			}
			else if(_player.Controls.GetKeyDown(PlayerControls.Right))
			{
				sortDir = RIGHT_INDEX;
			}

			if(sortDir == -1) return;

			// Both colors are copied from _sortColors entries, so equal colors mean the item
			// belongs in that box.
			if(_itemColors[sortDir].color == _itemSprite.color)
			{
				// Select next page
				if(CurrentAmount > 1)
				{
					// The pitch rises as items run out: with _itemAmount 10, a count of 10 gives
					// 0.5 and a count of 2 gives 1.3.
					float t = Mathf.InverseLerp(_itemAmount, 0, CurrentAmount);
					_itemSortedSound.Play(transform, new SoundEffect.CustomOverwrite
					{
						Pitch = 0.5f + t
					});

					_itemSprite.sprite = GetRandomClothingSprite();
					_itemSprite.color = GetRandomColor();
					CurrentAmount--;
				}
				else // Solve
				{
					// The last item (count 1) solves without a sound or a decrement.
					Solve();
				}
			}
			else // Fail
			{
				Fail();
			}
		}


		Sprite GetRandomClothingSprite()
		{
				int randIcon = Random.Range(0, _clothingSprites.Length);
				return _clothingSprites[randIcon];
		}

		Color GetRandomColor()
		{
			int randColor = Random.Range(0, _sortColors.Length);
			return _sortColors[randColor];
		}

		// Randomize sort color sprite
    void SortColors()
    {       
        // Draws without replacement from the remaining indices, so every box gets a different
        // color. _itemColors may hold at most four entries, the size of _itemColorId and
        // _sortColors.
        List<int> sortIndex = new List<int>();
        for(int i = 0; i < _itemColors.Length; i++)
        {
            sortIndex.Add(i);
        }

        for(int i = 0; i < _itemColors.Length; i++)
        {     
            int randIndex = Random.Range(0, sortIndex.Count);     
            _itemColorId[i] = sortIndex[randIndex];
            _itemColors[i].color = _sortColors[_itemColorId[i]];
						
            sortIndex.RemoveAt(randIndex);
        }
    }
}
