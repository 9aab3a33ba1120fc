/*
 * Input device kinds, written to XML under lowercase names by XmlEnum.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
	[Serializable]
	public enum InputDevices
	{
		[XmlEnum(Name="none")] None,
		[XmlEnum(Name="keyboard")] Keyboard,
		[XmlEnum(Name="gamepad")] Gamepad,
	}
}
