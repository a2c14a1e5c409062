/*
 * Move number and name with a non-nullable CosDate, which holds default(DateTimeOffset) when never
 * set.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class MoveRegistrationInfo
    {
        public string MoveNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTimeOffset CosDate { get; set; }
    }
}
