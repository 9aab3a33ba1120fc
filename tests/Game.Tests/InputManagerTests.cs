/*
 * Checks the input manager's player slots, each bound to the keyboard or to one gamepad, and how
 * it maps held keys, gamepad buttons and axes onto button and axis actions. A slot fill returns
 * the slot index, or -1 when refused, and every query names a slot and reads the ControlSet loaded
 * there. Host.Frame sets which keys are held and advances time, so several checks compare one
 * frame against the next.
 */
using Briletia.InputManagement;
using UnityEngine;
using Xunit;

public class InputManagerTests : TestHost
{
	/// <summary>
	/// The field initialiser runs for each test, so each test starts with an empty manager.
	/// </summary>
	readonly InputManager Manager = new GameObject("Input").AddComponent<InputManager>();

	[Fact]
	public void KeyboardSlot_ReadsButtonsAndAxesFromTheGenericKeyboardSet()
	{
		// The keyboard takes slot 0 and loads the set named Generic Keyboard.
		Assert.Equal(0, Manager.FillPlayerSlot(InputDevices.Keyboard));
		Assert.Equal("Generic Keyboard", Manager.GetControlSet(0).Name);

		// Space drives both Menu_OK and Player_OrbCharge, and W with D gives the axis (1, 1).
		Host.Frame(KeyCode.Space, KeyCode.W, KeyCode.D);
		Assert.True(Manager.GetButtonAction(0, ButtonActions.Menu_OK));
		Assert.True(Manager.GetButtonAction(0, ButtonActions.Player_OrbCharge));
		Assert.False(Manager.GetButtonAction(0, ButtonActions.Player_OrbThrow));
		Assert.Equal(new Vector2(1, 1), Manager.GetAxisAction(0, AxisActions.Player_Move));
		Assert.Equal(KeyCode.Space, Manager.GetAnyButtonDown(0));

		// Space held for a second frame no longer counts for Menu_OK, so that action fires only on
		// the press. With A and D both held, x reads -1.
		Host.Frame(KeyCode.Space, KeyCode.A, KeyCode.D);
		Assert.False(Manager.GetButtonAction(0, ButtonActions.Menu_OK));
		Assert.Equal(new Vector2(-1, 0), Manager.GetAxisAction(0, AxisActions.Player_Move));
		Host.Frame(KeyCode.Return);
		// Return drives both Player_OrbThrow and Menu_OK.
		Assert.True(Manager.GetButtonAction(0, ButtonActions.Player_OrbThrow));
		Assert.True(Manager.GetButtonAction(0, ButtonActions.Menu_OK));
		Assert.Equal(KeyCode.Return, Manager.GetAnyKeyDown(InputDevices.Keyboard));

		// The keyboard already fills slot 0, so a second fill is refused with -1.
		Assert.Equal(-1, Manager.FillPlayerSlot(InputDevices.Keyboard));
		Manager.ClearPlayerSlot(0);
		// The cleared set is still there until the next frame.
		Assert.NotNull(Manager.GetControlSet(0));
		Host.Frame();
		Assert.Null(Manager.GetControlSet(0));
	}

	[Fact]
	public void GamepadSlot_ReadsAxesThroughDeadzoneAndInvertAndItsOwnButtons()
	{
		Host.JoystickNames = new[] { "Pad One", "Pad Two" };
		Assert.Equal(0, Manager.FillPlayerSlot(InputDevices.Gamepad, 2));
		Assert.Equal("Generic Gamepad", Manager.GetControlSet(0).Name);
		// The pad in slot 0 reads only Joy2 axes, so Joy1's full X is ignored. X 0.1 falls in the
		// deadzone and gives 0, and Y 0.5 comes back inverted as -0.5.
		Host.Axes["Joy2_AxisX"] = 0.1f;
		Host.Axes["Joy2_AxisY"] = 0.5f;
		Host.Axes["Joy1_AxisX"] = 1f;

		Assert.Equal(new Vector2(0, -0.5f), Manager.GetAxisAction(0, AxisActions.Player_Move));
		// With the extra true argument, the -0.5 on Y comes back as -1.
		Assert.Equal(new Vector2(0, -1), Manager.GetAxisAction(0, AxisActions.Player_Move, true));

		// Unity numbers joystick buttons from 330, 20 per pad, so 330 + 20 * 2 + 7 is button 7 of
		// pad 2. ListenForInput reports that key with its device and pad number.
		Host.Frame((KeyCode)(330 + 20 * 2 + 7));
		Assert.True(Manager.GetButtonAction(0, ButtonActions.Menu_Start));
		Assert.Equal((KeyCode)(330 + 20 * 2 + 7), Manager.ListenForInput(out InputDevices device, out int gamepadId));
		Assert.Equal((InputDevices.Gamepad, 2), (device, gamepadId));
		// Button 0 of pad 1 doesn't trigger Menu_OK in a slot bound to pad 2. Space after it gives
		// KeyCode.None from ListenForInput here.
		Host.Frame(KeyCode.Joystick1Button0);
		Assert.False(Manager.GetButtonAction(0, ButtonActions.Menu_OK));
		Host.Frame(KeyCode.Space);
		Assert.Equal(KeyCode.None, Manager.ListenForInput(out device, out gamepadId));
	}

	[Fact]
	public void Slots_RefuseADeviceTwiceAFifthPlayerAndBadIndexes()
	{
		Host.JoystickNames = new[] { "A", "B", "C", "D" };
		// A pad can fill only one slot. Once four slots are taken, a fifth fill is refused and
		// logged, and InputDevices.None is refused as well.
		Assert.Equal(0, Manager.FillPlayerSlot(InputDevices.Gamepad, 1));
		Assert.Equal(-1, Manager.FillPlayerSlot(InputDevices.Gamepad, 1));
		Assert.Equal(1, Manager.FillPlayerSlot(InputDevices.Gamepad, 2));
		Assert.Equal(2, Manager.FillPlayerSlot(InputDevices.Gamepad, 3));
		Assert.Equal(3, Manager.FillPlayerSlot(InputDevices.Keyboard));
		Assert.Equal(-1, Manager.FillPlayerSlot(InputDevices.Gamepad, 4));
		Assert.True(Logged("All player slots already occupied."));
		Assert.Equal(-1, Manager.FillPlayerSlot(InputDevices.None));

		// Index 4 is past the highest slot, 3. Each of these four calls returns a default value
		// and logs a message naming Max and 3.
		Assert.False(Manager.GetButtonAction(4, ButtonActions.Menu_OK));
		Assert.Equal(Vector2.zero, Manager.GetAxisAction(4, AxisActions.Menu_Move));
		Assert.Null(Manager.GetControlSet(4));
		Manager.ClearPlayerSlot(4);
		Assert.Equal(4, Logs.FindAll(l => l.Text.Contains("Max") && l.Text.Contains("3.")).Count);

		// After the clear and a frame, slot 0 is empty. Clearing it again and reading from it log
		// that no ControlSet is loaded.
		Manager.ClearPlayerSlot(0);
		Host.Frame();
		Manager.ClearPlayerSlot(0);
		Assert.False(Manager.GetButtonAction(0, ButtonActions.Menu_OK));
		Assert.True(Logged("No ControlSet loaded."));
	}
}
