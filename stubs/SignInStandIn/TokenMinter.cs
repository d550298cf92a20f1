// Sign-in stand-in: signing in belongs to another program. This prints a JWT signed with the API's
// Jwt:Key (from its appsettings.Development.json) carrying a UserCode claim and one Privilege claim
// per privilege code: dotnet run --project stubs/SignInStandIn -- <userCode> [privilegeCode ...]
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SignInStandIn
{
    public static class TokenMinter
    {
        public static string Mint(string key, int userCode, IEnumerable<int> privilegeCodes)
        {
            var claims = new Dictionary<string, object>
            {
                { "UserCode", userCode.ToString() },
                { "Privilege", privilegeCodes.Select(code => code.ToString()).ToArray() }
            };
            return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Claims = claims,
                Expires = DateTime.UtcNow.AddHours(8),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(key)), SecurityAlgorithms.HmacSha256)
            });
        }

        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: SignInStandIn <userCode> [privilegeCode ...]");
                Environment.Exit(2);
            }
            using var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.Development.json")));
            string key = settings.RootElement.GetProperty("Jwt").GetProperty("Key").GetString();
            Console.WriteLine(Mint(key, int.Parse(args[0]), args.Skip(1).Select(int.Parse)));
        }
    }
}
