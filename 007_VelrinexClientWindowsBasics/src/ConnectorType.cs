/*
 * Serializable enum with two connector kinds: Default as 0 and Portable as 1.
 */
using System;

namespace Velrinex.Client.Windows.Basics;

[Serializable]
public enum ConnectorType
{
	Default = 0,
	Portable = 1
}
