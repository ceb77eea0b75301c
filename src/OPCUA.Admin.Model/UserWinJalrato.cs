/*
 * Holds a user's id, name and password as plain properties.
 */
namespace OPCUA.Admin.Model
{
    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
    }

} 
