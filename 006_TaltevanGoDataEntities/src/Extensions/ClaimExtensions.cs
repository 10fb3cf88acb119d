using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Taltevan.GoData.Entities.Extensions
{
    /// <summary>
    /// To be used for extended methods of claim class.
    /// </summary>
    public static class ClaimExtensions
    {
        /// <summary>
        /// Extension method GetClaim returns Claim.
        /// </summary>
        /// <param name="claims">IEnumerable of Claims.</param>
        /// <param name="claimName">Name of claim to be find from list claims.</param>
        public static Claim GetClaim(this IEnumerable<Claim> claims, string claimName)
        {
            Claim claim = null;

            // A null or empty claimName returns null without scanning the claims.
            if (!string.IsNullOrEmpty(claimName))
            {
                // Only the first claim of the matching type is returned, and the type comparison
                // is ordinal and case-sensitive.
                claim = claims.FirstOrDefault(x => x.Type == claimName);
            }

            return claim;
        }

        /// <summary>
        /// Extension method GetClaimValue returns claim value.
        /// </summary>
        /// <param name="claims">IEnumerable of Claims.</param>
        /// <param name="claimName">Name of claim.</param>
        public static string GetClaimValue(this IEnumerable<Claim> claims, string claimName)
        {
            string claimValue = null;

            // A null or empty name, or no matching claim, yields null rather than an empty string.
            if (!string.IsNullOrEmpty(claimName))
            {
                var claim = claims.GetClaim(claimName);

                if (claim != null)
                {
                    claimValue = claim.Value;
                }
            }

            return claimValue;
        }

        /// <summary>
        /// Extension method UpdateClaim updates claim value.
        /// </summary>
        /// <param name="claims">IEnumerable of Claims.</param>
        /// <param name="claimName">Name of claim.</param>
        /// <param name="newValue">new value of claim.</param>
        public static void UpdateClaim(this List<Claim> claims, string claimName, string newValue)
        {
            // Only the first claim of that type is removed, and any further duplicates stay in the
            // list.
            var claim = claims.GetClaim(claimName);
            if (claim != null)
            {
                claims.Remove(claim);
            }

            // The new claim is appended at the end, not put back at the removed position. Claim's
            // constructor rejects a null type or value.
            claims.Add(new Claim(claimName, newValue));
        }
    }
}
