namespace Velrinex.Types.Statics.Helpers.Extenders
{
    /// <summary>
    /// Casts on any object.
    /// </summary>
    public static class ObjectExtender
    {
        /// <summary>
        /// The object as T, or T's default (null for a class) when it is not a T.
        /// </summary>
        public static T As<T>(this object value)
        {
            return value is T typed ? typed : default;
        }
    }
}
