/*
 * Holds one device's bindings, loaded from XML through XmlSerializer, and turns them into live
 * Unity input readings. A loaded set starts with GamepadId -1 and must be given a gamepad index
 * through Assign before its gamepad buttons resolve. GetButton and GetAxis look up the first entry
 * for an action and translate its stored ids into KeyCodes or axis names for the current
 * DeviceType and GamepadId. Button entries store plain integers, gamepad axes store axis id
 * strings, and keyboard axes store four KeyCodes. The static GetAnyKey scans a device's whole key
 * range for a press, hold or release without needing a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

namespace Briletia.InputManagement
{
    [XmlRoot("controlSet")]
    public class ControlSet
    {
        /// <summary>
        /// Keys the keyboard scan in GetAnyKey skips, so pressing them is never reported there.
        /// </summary>
        public static readonly KeyCode[] KEYBOARD_IGNORE = new KeyCode[] { KeyCode.Escape };

        /// <summary>
        /// Unity lays out joystick buttons in blocks of GAMEPAD_BUTTON_AMOUNT. JoystickButton0
        /// starts the block that reads any gamepad, and gamepad n's block begins n * 20 codes
        /// later, so gamepad 2 starts 40 codes after JoystickButton0.
        /// </summary>
        public const int FIRST_GAMEPAD_BUTTON = (int)KeyCode.JoystickButton0;
        public const int GAMEPAD_BUTTON_AMOUNT = 20;
        /// <summary>
        /// Bounds of the KeyCode range treated as keyboard keys by GetKeyboardKey and the keyboard
        /// scan.
        /// </summary>
        public const KeyCode KEYBOARD_FIRST = KeyCode.Backspace;
        public const KeyCode KEYBOARD_LAST = KeyCode.AltGr;

        public ControlSet()
        {
            // The value -1 marks a set with no gamepad yet, and GetGamepadKey resolves nothing
            // while the id is 0 or below. XmlSerializer runs this constructor too, so freshly
            // loaded sets start unassigned.
            GamepadId = -1;
        }

        /// <summary>
        /// Assigns a gamepad to control this ControlSet.
        /// </summary>
        /// <param name="gamepadId">The GamepadId to control this ControlSet (no effect for keyboard binds).</param>
        public void Assign(int gamepadId = 1)
        {
            GamepadId = gamepadId;
        }

        /// <summary>
        /// Gets the current state of the requested button action.
        /// </summary>
        /// <param name="action">The requested button action.</param>
        /// <returns>Returns a <c>bool</c>, indectaing if the button is pressed, held or released.</returns>
        public bool GetButton(ButtonActions action)
        {
            // The null-conditional covers a file with no buttons element. If several entries share
            // an action, only the first is used.
            var button = _buttonActions?.FirstOrDefault(a => a.ActionType == action);
            if (button != null)
            {
                return GetButtonInput(button);
            }

            Helpers.BriletiaLogger.LogWarningFormat(this, "Set '{0}' has not definition for ButtonAction '{1}'!\nReturning false.", Name, action.ToString());
            return false;
        }

        /// <summary>
        /// Gets the current state of the requested axis action.
        /// </summary>
        /// <param name="action">The requested axis action.</param>
        /// <returns>Returns a <c>Vector2</c> containing the value of the joysticks on both axis.</returns>
        public Vector2 GetAxis(AxisActions action)
        {
            // As with buttons, a missing axes list or an unbound action falls through to a warning
            // and a zero vector.
            var axis = _axisActions?.FirstOrDefault(a => a.ActionType == action);
            if (axis != null)
            {
                return GetAxisInput(axis);
            }

            Helpers.BriletiaLogger.LogWarningFormat(this, "Set '{0}' has not definition for AxisAction '{1}'!\nReturning (0, 0).", Name, action.ToString());
            return Vector2.zero;
        }

        /// <summary>
        /// Returns the first KeyCode of a given InputType for a given DeviceType.
        /// </summary>
        public static KeyCode GetAnyKey(InputTypes interactionType, InputDevices deviceType, int gamepadId = 0)
        {
            switch (deviceType)
            {
                case InputDevices.Gamepad:
                    // This is the block start for the requested gamepad. A gamepadId of 0 scans
                    // JoystickButton0 through JoystickButton19, which Unity reports for any
                    // connected gamepad.
                    int firstGamepadButton = FIRST_GAMEPAD_BUTTON + (gamepadId * GAMEPAD_BUTTON_AMOUNT);
                    for (int i = 0; i < GAMEPAD_BUTTON_AMOUNT; i++)
                    {
                        KeyCode key = (KeyCode)firstGamepadButton + i;
                        if (HasKeyInteraction(interactionType, key)) return key;
                    }
                    break;
                case InputDevices.Keyboard:
                    for (int i = (int)KEYBOARD_FIRST; i < (int)KEYBOARD_LAST; i++)
                    {
                        KeyCode key = (KeyCode)i;
                        if (KEYBOARD_IGNORE.Contains(key)) continue;
                        if (HasKeyInteraction(interactionType, key)) return key;
                    }
                    break;
            }

            return KeyCode.None;
        }

        public KeyCode GetAnyKey(InputTypes interactionType)
        {
            return GetAnyKey(interactionType, DeviceType, GamepadId);
        }

        private bool GetButtonInput(ButtonAction button)
        {
            KeyCode key = KeyCode.None;
            KeyCode altKey = KeyCode.None;

            // Key and AltKey are raw integers whose meaning depends on the device: a button index
            // from 0 to 19 for gamepads, and a KeyCode value for keyboards.
            switch (DeviceType)
            {
                case InputDevices.Gamepad:
                    key = GetGamepadKey(button.Key);
                    altKey = GetGamepadKey(button.AltKey);
                    break;
                case InputDevices.Keyboard:
                    key = GetKeyboardKey(button.Key);
                    altKey = GetKeyboardKey(button.AltKey);
                    break;
                default:
                    return false;
            }

            // An AltKey left at the constructor's default of -1 resolves to KeyCode.None, which
            // HasKeyInteraction treats as not pressed, so a single binding still works.
            return HasKeyInteraction(button.InputType, key) || HasKeyInteraction(button.InputType, altKey);
        }

        private Vector2 GetAxisInput(AxisAction axis)
        {
            if (axis is GamepadAxis)
            {
                GamepadAxis gAxis = axis as GamepadAxis;

                // Unity axis names are built per gamepad, so GamepadId 2 with IdX "4" reads
                // "Joy2_Axis4". These names must exist in the project's input axis settings.
                Vector2 axisValue = new Vector2(Input.GetAxis(GetAxisString(gAxis.IdX)), Input.GetAxis(GetAxisString(gAxis.IdY)));

                // Each component whose magnitude is below the deadzone is zeroed before inversion
                // is considered. With Deadzone 0.2 and InvertY set, a raw (0.1, 0.5) becomes (0,
                // -0.5).
                if (Mathf.Abs(axisValue.x) < gAxis.Deadzone) axisValue.x = 0;
                else if (gAxis.InvertX) axisValue.x *= -1;

                if (Mathf.Abs(axisValue.y) < gAxis.Deadzone) axisValue.y = 0;
                else if (gAxis.InvertY) axisValue.y *= -1;

                return axisValue;
            }
            else if (axis is KeyboardAxis)
            {
                KeyboardAxis kAxis = axis as KeyboardAxis;

                // This is a digital axis: each component is -1, 0 or 1, and Left or Down wins when
                // both keys of a pair are held.
                return new Vector2(
                    (Input.GetKey(kAxis.Left) ? -1 : Input.GetKey(kAxis.Right) ? 1 : 0),
                    (Input.GetKey(kAxis.Down) ? -1 : Input.GetKey(kAxis.Up) ? 1 : 0));
            }

            return Vector2.zero;
        }

        private KeyCode GetGamepadKey(int keyId)
        {
            // Ids outside 0 to 19, including the -1 default for a missing AltKey, give
            // KeyCode.None, as do unassigned sets. With GamepadId 1 and keyId 3 the result is
            // JoystickButton0 + 20 + 3, which is Joystick1Button3.
            if (GamepadId <= 0 || keyId < 0 || keyId >= GAMEPAD_BUTTON_AMOUNT) return KeyCode.None;
            return (KeyCode)(GamepadButtonOffset + keyId);
        }

        private KeyCode GetKeyboardKey(int keyId)
        {
            // Keyboard ids are KeyCode values checked against the inclusive KEYBOARD_FIRST to
            // KEYBOARD_LAST range.
            if (keyId < (int)KEYBOARD_FIRST || keyId > (int)KEYBOARD_LAST) return KeyCode.None;
            return (KeyCode)keyId;
        }

        /// <summary>
        /// Maps the interaction type to Unity's per-frame key queries. Press is true only in the
        /// frame the key goes down, Release only in the frame it comes up, and Hold in every frame
        /// it is down.
        /// </summary>
        private static bool HasKeyInteraction(InputTypes interactionType, KeyCode key)
        {
            if (key == KeyCode.None) return false;

            switch (interactionType)
            {
                case InputTypes.Press:
                    return Input.GetKeyDown(key);
                case InputTypes.Hold:
                    return Input.GetKey(key);
                case InputTypes.Release:
                    return Input.GetKeyUp(key);
            }

            return false;
        }

        private string GetAxisString(string axisId)
        {
            return string.Format("Joy{0}_Axis{1}", GamepadId, axisId);
        }

        #region Attributes

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "deviceType")]
        public InputDevices DeviceType { get; set; }

        [XmlAttribute(AttributeName = "gamepadName")]
        public string GamepadName { get; set; }

        [XmlAttribute(AttributeName = "isCustom")]
        public bool Custom { get; set; }

        [XmlIgnore]
        public int GamepadId { get; private set; }

        /// <summary>
        /// This is zero for keyboard sets and for a GamepadId below 0; otherwise it is the first
        /// KeyCode of this gamepad's button block.
        /// </summary>
        private int GamepadButtonOffset
        {
            get { return (DeviceType == InputDevices.Gamepad && GamepadId >= 0) ? FIRST_GAMEPAD_BUTTON + GamepadId * GAMEPAD_BUTTON_AMOUNT : 0;  }
        }

        /// <summary>
        /// These are public fields so XmlSerializer can fill them. Either list may be null after
        /// loading, which GetButton and GetAxis tolerate.
        /// </summary>
        [XmlArray(ElementName = "buttons", IsNullable = true)]
        public List<ButtonAction> _buttonActions;

        /// <summary>
        /// The element name of each item picks the concrete AxisAction subclass to create.
        /// </summary>
        [XmlArray(ElementName = "axes", IsNullable = true)]
        [XmlArrayItem(ElementName = "gamepadAxis", Type = typeof(GamepadAxis))]
        [XmlArrayItem(ElementName = "keyboardAxis", Type = typeof(KeyboardAxis))]
        public List<AxisAction> _axisActions;
        #endregion

        #region Classes
        [Serializable]
        [XmlType("button")]
        public class ButtonAction
        {
            [XmlAttribute(AttributeName = "action")]
            public ButtonActions ActionType { get; set; }

            [XmlAttribute(AttributeName = "inputType")]
            public InputTypes InputType { get; set; }

            [XmlAttribute(AttributeName = "key")]
            public int Key { get; set; }

            [XmlAttribute(AttributeName = "altKey")]
            public int AltKey { get; set; }

            public ButtonAction()
            {

            }

            public ButtonAction(ButtonActions action, InputTypes input, int key, int altKey = -1)
            {
                ActionType = action;
                InputType = input;
                Key = key;
                AltKey = altKey;
            }

            /// <summary>
            /// Replaces one of the two bindings; the value must follow the same per-device encoding
            /// as Key.
            /// </summary>
            public void Rebind(int key, bool isAltKey = false)
            {
                if (isAltKey) AltKey = key;
                else Key = key;
            }
        }

        /// <summary>
        /// XmlInclude lets the serializer recognise the two concrete axis types when handling the
        /// abstract base.
        /// </summary>
        [Serializable]
        [XmlInclude(typeof(GamepadAxis))]
        [XmlInclude(typeof(KeyboardAxis))]
        public abstract class AxisAction
        {
            [XmlAttribute(AttributeName = "action")]
            public AxisActions ActionType { get; set; }

            public AxisAction()
            {

            }

            public AxisAction(AxisActions action)
            {
                ActionType = action;
            }
        }

        [Serializable]
        [XmlType("gamepadAxis")]
        public class GamepadAxis : AxisAction
        {
            [XmlAttribute(AttributeName = "idX")]
            public string IdX { get; set; }

            [XmlAttribute(AttributeName = "idY")]
            public string IdY { get; set; }

            [XmlAttribute(AttributeName = "deadzone")]
            public float Deadzone { get; set; }

            [XmlAttribute(AttributeName = "invertX")]
            public bool InvertX { get; set; }

            [XmlAttribute(AttributeName = "invertY")]
            public bool InvertY { get; set; }
            
            public GamepadAxis() : base()
            {

            }

            public GamepadAxis(AxisActions action, string idX, string idY, float deadZone, bool invertX, bool invertY) : base(action)
            {
                IdX = idX;
                IdY = idY;
                Deadzone = deadZone;
                InvertX = invertX;
                InvertY = invertY;
            }

            /// <summary>
            /// Takes axis id strings that GetAxisString appends to the per-gamepad prefix, such as
            /// "4" for Axis4.
            /// </summary>
            public void Rebind(string axisX, string axisY)
            {
                IdX = axisX;
                IdY = axisY;
            }
        }

        [Serializable]
        [XmlType("keyboardAxis")]
        public class KeyboardAxis : AxisAction
        {
            [XmlAttribute(AttributeName = "keyUp")]
            public KeyCode Up { get; set; }

            [XmlAttribute(AttributeName = "keyDown")]
            public KeyCode Down { get; set; }

            [XmlAttribute(AttributeName = "keyLeft")]
            public KeyCode Left { get; set; }

            [XmlAttribute(AttributeName = "keyRight")]
            public KeyCode Right { get; set; }
            
            public KeyboardAxis() : base()
            {

            }

            public KeyboardAxis(AxisActions action, KeyCode up, KeyCode down, KeyCode left, KeyCode right) : base(action)
            {
                Up = up;
                Down = down;
                Left = left;
                Right = right;
            }
        }
        #endregion
    }
}
