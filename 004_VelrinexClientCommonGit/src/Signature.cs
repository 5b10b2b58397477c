/*
 * Mutable holder of a name, an email address and a timestamp; every property is virtual and reads
 * or writes its backing field.
 */
using System;

namespace Velrinex.Client.Common.Git
{
    public class Signature
    {
        private string         _email;
        private string         _name;
        /// <summary>
        /// Keeps its offset and is DateTimeOffset.MinValue until set.
        /// </summary>
        private DateTimeOffset _when;

        public virtual string Email
        {
            get => _email;
            set => _email = value;
        }

        public virtual string Name
        {
            get => _name;
            set => _name = value;
        }

        public virtual DateTimeOffset When
        {
            get => _when;
            set => _when = value;
        }
    }
}
