using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using System;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Contains infos about a specific user.
    /// Can be used to query user information from other plugin classes.
    /// </summary>
    public class User : IUser
    {
        /// <summary>
        /// Gets or sets the ID of the user.
        /// This id is the same than used in the <see cref="Velrinex.Client.Common.DataLayer.Database.IExternalSystem"/>-class.
        /// </summary>
        public String GUID { get; set; }

        /// <summary>
        /// Gets or sets the image of the user.
        /// </summary>
        public IBitmapImage Image { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value if this user is admin.
        /// </summary>
        public bool IsAdmin { get; set; }
    }
}
