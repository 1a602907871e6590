/*
 * Sends one message to an address asynchronously through the returned Task.
 */
using System.Threading.Tasks;

namespace BPApp.Services
{
    public interface IEmailSender
    {
        Task SendEmailAsync(string email, string subject, string message);
    }
}
