/*
 * Axis action enum whose XML names are the numbers, with menu at 0 and player from 10.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
	[Serializable]
	public enum AxisActions
	{
		[XmlEnum(Name="0")] Menu_Move,
		
		[XmlEnum(Name="10")] Player_Move = 10,
		[XmlEnum(Name="11")] Player_Aim,
	}
}
