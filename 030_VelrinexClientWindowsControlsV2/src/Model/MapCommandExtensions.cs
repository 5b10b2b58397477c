namespace Model
{
    public static class MapCommandExtensions
    {
        /// <summary>
        /// Only the jump needs a map that has finished starting; every other command may be sent
        /// before, as ScriptInvoker does for the browser map.
        /// </summary>
        public static bool RequiresInit(this MapCommand command)
        {
            return command == MapCommand.JumpToPosition;
        }
    }
}
