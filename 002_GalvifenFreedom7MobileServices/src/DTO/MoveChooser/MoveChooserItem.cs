namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser
{
    using System;

    /// <summary>
    /// Move Chooser Item
    /// </summary>
    public class MoveChooserItem
    {
        /// <summary>
        /// Gets or sets MoveId
        /// </summary>
        public int MoveId { get; set; }

        /// <summary>
        /// Gets or sets is current flag.
        /// </summary>
        public bool IsCurrent { get; set; }

        /// <summary>
        /// Gets or sets MoveType
        /// </summary>
        public string MoveType { get; set; }

        /// <summary>
        /// Gets or sets DestinationServiceAreaId
        /// </summary>
        public int? DestinationServiceAreaId { get; set; }

        /// <summary>
        /// Gets or sets DestinationProvince
        /// </summary>
        public string DestinationProvince { get; set; }

        /// <summary>
        /// Gets or sets DestinationCity
        /// </summary>
        public string DestinationCity { get; set; }

        /// <summary>
        /// Gets or sets DestinationCountry
        /// </summary>
        public string DestinationCountry { get; set; }

        /// <summary>
        /// Gets or sets destination zip code.
        /// </summary>
        public string DestinationZipCode { get; set; }

        /// <summary>
        /// Gets or sets OriginServiceAreaId
        /// </summary>
        public int? OriginServiceAreaId { get; set; }

        /// <summary>
        /// Gets or sets OriginProvince
        /// </summary>
        public string OriginProvince { get; set; }

        /// <summary>
        /// Gets or sets OriginCity
        /// </summary>
        public string OriginCity { get; set; }

        /// <summary>
        /// Gets or sets OriginCountry
        /// </summary>
        public string OriginCountry { get; set; }

        /// <summary>
        /// Gets or sets OriginZipCode
        /// </summary>
        public string OriginZipCode { get; set; }

        /// <summary>
        /// Gets or sets Move Number
        /// </summary>       
        public string MoveNumber { get; set; }

        /// <summary>
        /// Gets or sets COSDate
        /// </summary>
        public DateTimeOffset? COSDate { get; set; }

        /// <summary>
        /// Gets or sets reference number
        /// </summary>       
        public string GalvifenRefNumber { get; set; }

        /// <summary>
        /// Gets or sets FirstName
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets LastName
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets MiddleName
        /// </summary>
        public string MiddleName { get; set; }

        /// <summary>
        /// Gets or sets flag whether profile is completed
        /// </summary>
        public bool IsPRACompleted { get; set; }

        /// <summary>
        /// Gets or sets birth date.
        /// </summary>
        public DateTimeOffset? BirthDate { get; set; }
    }
}
