/*
 * Identity database context for SuUserAccounts that also reports the signed-in user's identifier,
 * taken from the injected HTTP context accessor.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Entities.Model.PageViewingModel;
namespace Taltevan.GoData.Data
{
    public class SuAuthContext : IdentityDbContext<SuUserAccounts>
    {
        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);

        }

        private readonly IHttpContextAccessor _httpContextAccessor;
        public SuAuthContext(DbContextOptions<SuAuthContext> options, IHttpContextAccessor httpContextAccessor) : base(options)
        {
            _httpContextAccessor = httpContextAccessor;
        }
        /// <summary>
        /// Reads the current request user's NameIdentifier claim; with no active HttpContext or no
        /// such claim, the chained access throws a NullReferenceException.
        /// </summary>
        public string CurrentUser => _httpContextAccessor.HttpContext.User.FindFirst(ClaimTypes.NameIdentifier).Value;
    }
}
