namespace Brimera.Objects.Pad
{
    public enum EPadUserLoginMode
    {
        /// <summary>
        /// UserList = 0 is the default.
        /// </summary>
        UserList,
        Code,
        // Names the pad settings give to these modes.
        ByList = UserList,
        ByCode = Code,
    }
}
