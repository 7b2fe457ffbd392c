/*
 * Holds a circuit record read from JSON, whose longitude, latitude and cog values arrive as
 * semicolon-separated text; each array property reparses its string on every read.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

public class Circuit
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string City { get; set; }
    public string Province { get; set; }
    public string Description { get; set; }
    public string Longitudes { get; set; }
    public string Latitudes { get; set; }
    public string Cogs { get; set; }

    [JsonProperty("updated_at")]
    public DateTime UpdatedAt { get; set; }

    // --- helper arrays ---

    public double[] LongitudesArray => ParseDoubles(Longitudes);
    /// <summary>
    /// The two coordinate arrays come from separate strings, so their lengths can differ.
    /// </summary>
    public double[] LatitudesArray => ParseDoubles(Latitudes);
    public double[] CogsArray => ParseDoubles(Cogs);

    private static double[] ParseDoubles(string csv)
    {
        if (string.IsNullOrWhiteSpace(csv))
            return new double[0];

        // RemoveEmptyEntries drops empty tokens, so "1;;2;" yields two values.
        return csv.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                  .Select(s =>
                  {
                      // A token that fails to parse becomes 0, so "1.5;x;2" gives [1.5, 0, 2].
                      double.TryParse(s.Trim(),
                                      NumberStyles.Any,
                                      CultureInfo.InvariantCulture,
                                      out var v);
                      return v;
                  })
                  .ToArray();
    }
}
