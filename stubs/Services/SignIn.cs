// Stand-in for the sign-in services (Google, Facebook and Google+ accounts; not here): answers with the
// account the setting POSER_ACCOUNT names, or with no account when it is empty or unset.
using System;

namespace Services
{
    public static class SignIn
    {
        // The signed-in account's key (e.g. its e-mail address), or null when there is no account.
        public static string GetAccount()
        {
            string account = Environment.GetEnvironmentVariable("POSER_ACCOUNT");
            return string.IsNullOrWhiteSpace(account) ? null : account.Trim();
        }
    }
}
