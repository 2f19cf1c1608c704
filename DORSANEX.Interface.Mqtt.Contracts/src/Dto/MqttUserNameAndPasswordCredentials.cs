using System.ComponentModel.DataAnnotations;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Authenticate using username and password.
    /// </summary>
    public class MqttUserNameAndPasswordCredentials : MqttAuthentication
    {
        /// <summary>
        /// The password to use for the connection.
        /// </summary>
        [Required]
        public required string Password { get; init; }

        /// <summary>
        /// The username to use for the connection.
        /// </summary>
        [Required]
        public required string UserName { get; init; }
    }
}
