/*
 * Filters that gate controller actions on the caller. The base refuses an unauthenticated user
 * with 401. The permission filter runs that check first, then refuses with 403 a user who holds
 * none of its privilege claims.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using System.Linq;

namespace SharedKernel.Global.Filters
{
    /// <summary>
    /// Answers 401 when the request carries no signed-in user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class DALTATOAuthorizationActionAttribute : Attribute, IAuthorizationFilter
    {
        public virtual void OnAuthorization(AuthorizationFilterContext context)
        {
            if (context.HttpContext.User.Identity?.IsAuthenticated != true)
                context.Result = new UnauthorizedResult();
        }
    }

    /// <summary>
    /// Answers 401 without a user, and 403 when the user holds none of the privilege codes.
    /// </summary>
    public class DALTATOPermissionActionAttribute : DALTATOAuthorizationActionAttribute
    {
        public const string PrivilegeClaim = "Privilege";
        private readonly int[] _privilegeCodes;

        public DALTATOPermissionActionAttribute(params int[] privilegeCodes)
        {
            _privilegeCodes = privilegeCodes;
        }

        public override void OnAuthorization(AuthorizationFilterContext context)
        {
            base.OnAuthorization(context);
            var user = context.HttpContext.User;
            // Runs only when the base set no result, so an anonymous caller gets 401, not 403.
            // Codes are compared as text such as 15679, and when no codes are given every
            // signed-in user is refused.
            if (context.Result == null && !_privilegeCodes.Any(code => user.HasClaim(PrivilegeClaim, code.ToString())))
                context.Result = new StatusCodeResult(403);
        }
    }
}
