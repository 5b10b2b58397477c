/*
 * Two delegate types with identical signatures, both taking a sender and
 * PopupMenuDoMethodEventArgs.
 */
namespace Velrinex.Forms
{
    public delegate void DoDeleteEventHandler(object sender, PopupMenuDoMethodEventArgs e);
    public delegate void DoMethodEventHandler(object sender, PopupMenuDoMethodEventArgs e);
}
