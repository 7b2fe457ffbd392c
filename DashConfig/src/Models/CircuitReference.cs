/*
 * A single named, geolocated point with a description, belonging to a circuit.
 */
namespace DashConfig.Models
{
    using System;

    public class CircuitReference
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Binds the JSON field updated_at to this property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }
    }
}
