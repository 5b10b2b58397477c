using System;

namespace DuplicateFinder.Hashing;

/// <summary>
/// The arguments of a HashEventHandler.
/// </summary>
public class HashEventArgs : EventArgs
{
}
