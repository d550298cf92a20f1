using DALTATO.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace SharedKernel.Global.Exceptions
{
    public static class DALTATOException
    {
        /// <summary>
        /// A CustomException is the user's mistake and answers 400; anything else answers 500.
        /// Both carry the message.
        /// </summary>
        public static Task<IActionResult> GetException(Exception ex)
        {
            IActionResult result = ex is CustomException
                ? new BadRequestObjectResult(ex.Message)
                : new ObjectResult(ex.Message) { StatusCode = StatusCodes.Status500InternalServerError };
            return Task.FromResult(result);
        }
    }
}
