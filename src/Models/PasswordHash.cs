using System;
using System.Security.Cryptography;
using System.Text;

namespace MvcApplication2.Models
{
    // A password is stored as "salt:hash" in base64, the hash being PBKDF2 of the password with that salt.
    public static class PasswordHash
    {
        public static string Hash(string password)
        {
            byte[] salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return Hash(password, salt);
        }

        public static bool Verify(string password, string stored)
        {
            return Hash(password, Convert.FromBase64String(stored.Split(':')[0])) == stored;
        }

        static string Hash(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password ?? ""), salt, 10000))
                return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(32));
        }
    }
}
