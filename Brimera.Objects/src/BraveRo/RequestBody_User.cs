/*
 * Wraps a User under the user key, sending a new User that holds only the copied name and
 * password.
 */
using Newtonsoft.Json;

namespace BraveRo
{
    public class RequestBody_User
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        [JsonProperty(PropertyName = "user")]
        private User User { get; set; }


        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public RequestBody_User(User user)
        {
            // A User is always created, so null input still yields a user object, with Name and
            // Password left unset.
            User = new User();
            if (user != null)
            {
                User.Name = user.Name;
                User.Password = user.Password;
            }
        }
    }
}
