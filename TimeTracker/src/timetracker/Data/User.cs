/*
 * Stores a user's login name with a password hash and its salt.
 */
namespace timetracker.Data;

public class User
{
    public int Id { get; set; }

    public string Username { get; set; } = "";

    public string PasswordHash { get; set; } = "";
    public string PasswordSalt { get; set; } = "";
}
