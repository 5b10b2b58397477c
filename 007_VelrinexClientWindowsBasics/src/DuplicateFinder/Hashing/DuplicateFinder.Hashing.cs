/*
 * Delegate signature for hash event handlers, which receive the sender and a HashEventArgs.
 */
namespace DuplicateFinder.Hashing;

public delegate void HashEventHandler(object sender, HashEventArgs e);
