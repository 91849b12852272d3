/*
 * Pulls a user identifier out of a JWT access token string: the "email" claim when it has a
 * non-empty value, otherwise the token's subject, and null when the input is null, empty or cannot
 * be parsed.
 */
using Microsoft.IdentityModel.JsonWebTokens;
using System;
using System.Linq;

namespace zenvoRia.Common
{
    public class AccessTokenHelper
    {
        private const string _emailClaimName = "email";
        public static string GetUserEmailFromAccessToken(string accessToken)
        {
            if (string.IsNullOrEmpty(accessToken))
                return null;

            // A malformed token makes parsing fail here, and the catch below turns any such
            // exception into a null result instead of passing it to the caller.
            try
            {
                var jwtToken = new JsonWebToken(accessToken);

                // Try to get email from claims first
                var emailClaim = jwtToken.Claims
                    .FirstOrDefault(claim => claim.Type == _emailClaimName);

                if (!string.IsNullOrEmpty(emailClaim?.Value))
                    return emailClaim.Value;

                // Fall back to subject if email not found
                return jwtToken.Subject;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
