using UnityEngine;
using UnityEngine.UI;
using Briletia.Extensions;

/// <summary>
/// A message on the overlay canvas that rises and fades out, then removes itself.
/// </summary>
public class FloatingText : MonoBehaviour
{
    [SerializeField]
    float Duration = 1;                                             // Seconds until the text is gone
    [SerializeField]
    float RiseSpeed = 100;                                          // Canvas units per second

    float Elapsed = 0;

    public static FloatingText Create(string Message)
    {
        FloatingText Text = Instantiate(Game.Handle.FloatingTextAsset, Game.Handle.OverlayCanvas.transform);
        Text.GetComponent<Text>().text = Message;
        return Text;
    }

    void Update()
    {
        Elapsed += Time.deltaTime;
        ((RectTransform)transform).anchoredPosition += new Vector2(0, RiseSpeed * Time.deltaTime);

        Text Label = GetComponent<Text>();
        Label.color = Label.color.GetCopyWithAlpha(1 - Elapsed / Duration);

        if (Elapsed >= Duration)
        {
            Destroy(gameObject);
        }
    }
}
