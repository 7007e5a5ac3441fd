/*
 * User session data: login credentials, a security and refresh token pair with its lifetime, and
 * profile details. Token.NeedsToBeRenewed is the only logic; it compares the current time against
 * Retrieved plus ExpiresIn seconds.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Model
{
    public class User
    {
        public Login Login { get; set; }
        public Token Token { get; set; }
        public UserInfo UserInfo { get; set; }
    }

    public class Login
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }

    public class Token
    {
        public string SecurityToken { get; set; }

        public string RefreshToken { get; set; }

        /// <summary>
        /// Compared with DateTime.Now, so it must be local time for the check to line up. An
        /// ExpiresIn below 60 puts the due time before Retrieved; for example, 30 makes renewal due
        /// at once.
        /// </summary>
        public DateTime Retrieved { get; set; }

        public int ExpiresIn { get; set; }

        /// <summary>
        /// Renewal is due 60 seconds before the expiry time. For example, if ExpiresIn is 3600,
        /// renewal is due 3540 s after Retrieved.
        /// </summary>
        public bool NeedsToBeRenewed()
        {
            return DateTime.Now > Retrieved.AddSeconds(ExpiresIn - 60); //60 sek buffer a.t.m
        }
    }

    public class UserInfo
    {
        public Guid UserId { get; set; }
        public string Email { get; set; }
        public List<string> Licenses { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string Name { get; set; }
    }

    public class UserExtras
    {
        public string ImageBlobName { get; set; }
    }
}
