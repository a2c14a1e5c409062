/*
 * Id and value pair naming a session category.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class SessionCategories
    {
        public Int32 Id { get; set; }
        public String Value { get; set; }      
    }
}
