using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

using UnityEngine;

using Briletia.Helpers;

namespace Briletia.InputManagement
{
    /// <summary>
    /// The Main InputManager class.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Fixed size of the player slot array; valid player indices are 0 to MAX_PLAYERS - 1.
        /// </summary>
        public const int MAX_PLAYERS = 4;
        public const string GENERIC_INPUT_DEVICE = "generic";
        /// <summary>
        /// Nothing in the library reads it.
        /// </summary>
        public const int MAX_GAMEPAD_INDEX = 8;

        public static InputManager Instance { get; private set; }

        private TextAsset[] _controlSetFiles;
        private XmlSerializer _serializer;
        private ControlSet[] _activeControls;

        #region Important Methods
        /// <summary>
        /// Fills one of the Player slots with a fitting ControlSet. Will not assign a new control set if a device is already registered.
        /// </summary>
        /// <param name="device">The type of device to look for inside of the ControlSets.</param>
        /// <param name="gamepadId">In case device is a Gamepad, this will specifiy which Gamepad to listen to.</param>
        /// <returns>Returns the player index where the ControlSet was created, or -1 if no ControlSet was assigned.</returns>
        public int FillPlayerSlot(InputDevices device, int gamepadId = 1)
        {
            // IsRegistered is checked before a slot is taken, so one keyboard or one gamepad id
            // never fills two slots.
            if (device == InputDevices.None) return -1;
            if (IsRegistered(device, gamepadId)) return -1;

            int index = GetFreePlayerIndex();
            if (index == -1)
            {
                BriletiaLogger.LogWarning(this, "Can't fill player slot.\nAll player slots already occupied.");
                return index;
            }

            ControlSet set = FindControlSet(device, gamepadId);
            if (set == null)
            {
                BriletiaLogger.LogWarning(this, "Can't fill player slot.\nCouldn't find a compatible ControlSet.");
                return -1;
            }

            // Each call deserializes a fresh ControlSet, so players sharing a layout file never
            // share an instance.
            set.Assign(gamepadId);
            _activeControls[index] = set;

            return index;
        }

        /// <summary>
        /// Clears a player slot at a given index at the end of the current frame.
        /// </summary>
        /// <param name="playerIndex">The index of the player to clear the ControlSet from.</param>
        public void ClearPlayerSlot(int playerIndex)
        {
            if (playerIndex < 0 || playerIndex >= MAX_PLAYERS)
            {
                BriletiaLogger.LogErrorFormat(this, "Can't clear ControlSet at playerIndex {0}.\nMax Index is {1}.", playerIndex, (MAX_PLAYERS - 1));
                return;
            }

            if (_activeControls[playerIndex] == null)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't clear ControlSet at playerIndex {0}.\nNo ControlSet loaded.", playerIndex);
                return;
            }

            // The slot is cleared after the frame ends so that code reading this player later in
            // the same frame still sees its set.
            StartCoroutine(ClearPlayerSlotRoutine(playerIndex));
        }

        private IEnumerator ClearPlayerSlotRoutine(int playerIndex)
        {
            yield return new WaitForEndOfFrame();
            _activeControls[playerIndex] = null;
        }

        /// <summary>
        /// Returns the ControlSet instance for a player index.
        /// </summary>
        /// <param name="playerIndex">The player index0</param>
        /// <returns>Returns a ControlSet instance, or null if the index is invalid.</returns>
        public ControlSet GetControlSet(int playerIndex)
        {
            if (playerIndex < 0 || playerIndex >= MAX_PLAYERS)
            {
                BriletiaLogger.LogErrorFormat(this, "Can't get ControlSet for player at index {0}.\nMax Index is {1}.", playerIndex, (MAX_PLAYERS - 1));
                return null;
            }

            return _activeControls[playerIndex];
        }

        /// <summary>
        /// Gets the current state of a ControlSets AxisAction of a player. Returns <c>Vector2.zero</c> if the player has no associated ControlSet.
        /// </summary>
        /// <param name="playerIndex">The player index to get the action state from.</param>
        /// <param name="action">The action to get.</param>
        /// <param name="sign">If enabled, will clamp all values to either +1, 0 or -1.</param>
        /// <returns>Returns a vector of the action state.</returns>
        public Vector2 GetAxisAction(int playerIndex, AxisActions action, bool sign = false)
        {
            if (playerIndex < 0 || playerIndex >= MAX_PLAYERS)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't get AxisAction for player {0}.\nMax Index is {1}.", playerIndex, (MAX_PLAYERS - 1));
                return Vector2.zero;
            }

            if (_activeControls[playerIndex] == null)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't get AxisAction for player {0}.\nNo ControlSet loaded.", playerIndex);
                return Vector2.zero;
            }

            Vector2 axis = _activeControls[playerIndex].GetAxis(action);
            // Sign mode turns analog values into -1, 0 or 1; e.g. (0.3, -0.8) becomes (1, -1).
            if (sign)
            {
                axis.x = (axis.x > 0 ? 1 : (axis.x < 0 ? -1 : 0));
                axis.y = (axis.y > 0 ? 1 : (axis.y < 0 ? -1 : 0));
            }

            return axis;
        }

        /// <summary>
        /// Gets the current state of a ControlSets ButtonAction of a player. Returns <c>false</c> if the player has no associated ControlSet.
        /// </summary>
        /// <param name="playerIndex">The player index to get the action state from.</param>
        /// <param name="action">The action to get.</param>
        public bool GetButtonAction(int playerIndex, ButtonActions action)
        {
            if (playerIndex < 0 || playerIndex >= MAX_PLAYERS)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't get ButtonAction for player {0}.\nMax index is {1}.", playerIndex, (MAX_PLAYERS - 1));
                return false;
            }

            if (_activeControls[playerIndex] == null)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't get ButtonAction for player {0}.\nNo ControlSet loaded.", playerIndex);
                return false;
            }

            return _activeControls[playerIndex].GetButton(action);
        }

        /// <summary>
        /// Gets the next Keycode pressed on any connected Gamepad.
        /// </summary>
        /// <param name="device">The device type the input came from.</param>
        /// <param name="gamepadId">The gamepad device id the input came from.</param>
        /// <returns>Returns a Keycode for the pressed key, or <c>KeyCode.None</c></returns>
        public KeyCode ListenForInput(out InputDevices device, out int gamepadId)
        {
            KeyCode pressed;
            string[] gamepadNames = Input.GetJoystickNames();

            // Gamepad ids are 1-based here while Unity's joystick name array is 0-based, so id i
            // matches name index i - 1.
            for (int i = 1; i <= gamepadNames.Length; i++)
            {
                pressed = GetAnyKeyDown(InputDevices.Gamepad, i);
                if (pressed != KeyCode.None)
                {
                    device = InputDevices.Gamepad;
                    gamepadId = i;
                    return pressed;
                }
            }

            // fallback
            device = InputDevices.None;
            gamepadId = -1;
            return KeyCode.None;
        }

        public KeyCode GetAnyKeyDown(InputDevices device, int gamepadId = 0)
        {
            return ControlSet.GetAnyKey(InputTypes.Press, device, gamepadId);
        }

        public KeyCode GetAnyButtonDown(int playerIndex)
        {
            if (playerIndex < 0 || playerIndex >= MAX_PLAYERS)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't get AnyButtonDown for player at index {0}.\nMax index is {1}.", playerIndex, (MAX_PLAYERS - 1));
                return KeyCode.None;
            }

            if (_activeControls[playerIndex] == null)
            {
                // The MAX_PLAYERS argument has no placeholder in this message and is not printed.
                BriletiaLogger.LogWarningFormat(this, "Can't get AnyButtonDown for player at index {0}.\nNo ControlSet loaded.", playerIndex, (MAX_PLAYERS - 1));
                return KeyCode.None;
            }

            return _activeControls[playerIndex].GetAnyKey(InputTypes.Press);
        }
        #endregion

        #region Helper Methods
        private int GetFreePlayerIndex()
        {
            for (int i = 0; i < MAX_PLAYERS; i++)
                if (_activeControls[i] == null)
                    return i;
            return -1;
        }

        private bool IsRegistered(InputDevices device, int gamepadId = 1)
        {
            if (device == InputDevices.None) return false;

            for (int i = 0; i < MAX_PLAYERS; i++)
            {
                if (_activeControls[i] == null) continue;
                if (_activeControls[i].DeviceType != device) continue;

                // Only one keyboard set can be registered; gamepad sets also have to match by id.
                if (device == InputDevices.Keyboard) return true;
                if (_activeControls[i].GamepadId == gamepadId) return true;
            }

            return false;
        }

        private ControlSet FindControlSet(InputDevices device, int gamepadId = 1, string setName = null)
        {
            if (device == InputDevices.None)
            {
                BriletiaLogger.LogWarningFormat(this, "Can't find ControlSet for device \"{0}\"", device.ToString());
                return null;
            }

            string gamepadName = null;

            if (device == InputDevices.Gamepad)
            {
                // Converts the 1-based gamepad id to an index into GetJoystickNames.
                int gamepadIndex = gamepadId - 1;
                string[] joystickNames = Input.GetJoystickNames();

                // Failures here leave gamepadName null; matching can still fall back to a generic
                // layout.
                if (gamepadIndex >= joystickNames.Length)
                {
                    BriletiaLogger.LogErrorFormat(this, "No joystick found at index '{0}', only {1} joysticks available!", gamepadIndex, joystickNames.Length);
                }
                else if (string.IsNullOrEmpty(joystickNames[gamepadIndex]))
                {
                    BriletiaLogger.LogErrorFormat(this, "Joystick at index '{0}' is not connected (NULL)!", gamepadIndex);
                }
                else
                {
                    gamepadName = joystickNames[gamepadIndex];
                    BriletiaLogger.LogFormat(this, "Got Input from Gamepad at index '{0}': {1}", gamepadId, gamepadName);
                }
            }

            int currentFit = 0;
            // The best score reachable: 3 when a set name is asked for, 2 with a known gamepad
            // name, otherwise only a generic match at 1.
            int optimalFit = !string.IsNullOrEmpty(setName) ? 3 : !string.IsNullOrEmpty(gamepadName) ? 2 : 1;
            TextAsset chosenFile = null;
            string bestFitName = "";

            foreach (TextAsset file in _controlSetFiles)
            {
                // Every file is parsed again on each lookup; the deviceType, name and gamepadName
                // root attributes must be present or Value throws.
                XDocument xDoc = XDocument.Parse(file.text);
                if (xDoc == null)
                {
                    BriletiaLogger.LogWarningFormat(this, "Invalid ControlSet: '{0}'.\nWas the file manually modified?", file.name);
                    continue;
                }

                string fileDevice = xDoc.Root.Attribute("deviceType").Value;
                // The deviceType attribute must equal the enum name in lower case, e.g. "gamepad".
                if (fileDevice != device.ToString().ToLower()) continue;

                string xName = xDoc.Root.Attribute("name").Value;
                string xGamepad = xDoc.Root.Attribute("gamepadName").Value;

                Action<int, Func<bool>> test = (fitValue, condition) =>
                {
                    // Scores only ever go up, and the first file reaching a score keeps it against
                    // later files of the same score.
                    if (fitValue <= currentFit) return;
                    if (fitValue > optimalFit) return;

                    if (condition())
                    {
                        currentFit = fitValue;
                        chosenFile = file;
                        bestFitName = xName;
                    }
                };

                // test for exact name match
                test(3, () =>
                {
                    return xName == setName;
                });

                // test for exact gamepadName match
                test(2, () =>
                {
                    // A substring match in either case, so a short gamepadName attribute can match
                    // many device names.
                    return !string.IsNullOrEmpty(xGamepad) && gamepadName.Contains(xGamepad, StringComparison.InvariantCultureIgnoreCase);
                });

                // test for generic gamepad name
                test(1, () =>
                {
                    // A layout counts as generic when its name contains "generic".
                    return xName.Contains(GENERIC_INPUT_DEVICE, StringComparison.InvariantCultureIgnoreCase);
                });
            }

            if (chosenFile == null)
            {
                // The format uses {0}, {1} and {3}; the set-name text passed as {2} is not
                // printed.
                BriletiaLogger.LogErrorFormat(this, "Couldn't find any usable ControlSet for Device: '{0}', GamepadID: '{1}'.\nLooked at {3} ControlSets, are you missing a generic one?",
                    device,
                    gamepadId,
                    string.IsNullOrEmpty(setName) ? "" : string.Format(", SetName: {0}", setName),
                    _controlSetFiles.Length);

                return null;
            }

            BriletiaLogger.LogFormat(this, "Assigning ControlSet '{0}'", bestFitName);
            // Only the winning file is fully deserialized; the scan uses lightweight XDocument
            // reads.
            return _serializer.Deserialize(new StringReader(chosenFile.text)) as ControlSet;
        }
        #endregion

        private void Awake()
        {
            // Keeps the first instance; a later duplicate removes only this component, not its
            // GameObject.
            if (Instance != null && Instance != this)
            {
                Destroy(this);
                return;
            }

            Instance = this;

            // Loads every TextAsset under a Resources/ControlSets folder once; files added at
            // runtime are not seen.
            _controlSetFiles = Resources.LoadAll<TextAsset>("ControlSets/");
            BriletiaLogger.LogFormat(this, "Found {0} ControlSets!", _controlSetFiles.Length);
            _serializer = new XmlSerializer(typeof(ControlSet));

            _activeControls = new ControlSet[MAX_PLAYERS];
        }
    }
}
