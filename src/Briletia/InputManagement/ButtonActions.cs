/*
 * Button action enum whose XmlEnum names are the members' numbers as text, so XML stores menu
 * actions as 0 to 4 and player actions as 10 to 13; new members need a name that matches their
 * number.
 */
using System;
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
	[Serializable]
	public enum ButtonActions
	{
		[XmlEnum(Name="0")] Menu_OK,
		[XmlEnum(Name="1")] Menu_Back,
		[XmlEnum(Name="2")] Menu_Start,
		[XmlEnum(Name="3")] Menu_PreviousTab,
		[XmlEnum(Name="4")] Menu_NextTab,
		
		[XmlEnum(Name="10")] Player_OrbCharge = 10,
		[XmlEnum(Name="11")] Player_OrbThrow,
		[XmlEnum(Name="12")] Player_OrbRetract,
		[XmlEnum(Name="13")] Player_Melee,
	}
}
