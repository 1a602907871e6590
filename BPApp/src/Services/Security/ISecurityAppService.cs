/*
 * Login handler contract whose HandleLogin takes no arguments and returns a boolean.
 */
using Microsoft.AspNetCore.Http;
using BPApp.Models.EF;
using System.Security.Claims;
using BPApp.Models;

namespace BPApp.Services.Security
{
    public interface ISecurityAppService
    {
        bool HandleLogin();
    }
}
