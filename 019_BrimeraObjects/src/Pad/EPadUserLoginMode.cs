namespace Brimera.Objects.Pad
{
    public enum EPadUserLoginMode
    {
        /// <summary>
        /// UserList = 0 is the default.
        /// </summary>
        UserList,
        Code
    }
}
