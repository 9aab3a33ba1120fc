/*
 * Button input phases, serialized to XML as press, hold and release.
 */
using System;
using System.Xml.Serialization;

namespace Briletia.InputManagement
{
	[Serializable]
	public enum InputTypes
	{
		[XmlEnum(Name="press")] Press,
		[XmlEnum(Name="hold")] Hold,
		[XmlEnum(Name="release")] Release
	}
}
