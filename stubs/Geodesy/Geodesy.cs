// Stand-in for Gavaghan.Geodesy, which NuGet does not serve. It holds only the members that
// Taldavo's Convertion and ptcBAdq call, and computes real results: Vincenty's inverse and
// direct solutions on the WGS84 ellipsoid.
using System;

namespace Gavaghan.Geodesy
{
    /// <summary>An angle in degrees.</summary>
    public struct Angle
    {
        public Angle(double degrees) { Degrees = degrees; }
        public double Degrees { get; }
        public double Radians => Degrees * Math.PI / 180.0;
    }

    /// <summary>A point on the ellipsoid: latitude and longitude.</summary>
    public struct GlobalCoordinates
    {
        /// <summary>
        /// The stub keeps latitude and longitude exactly as given, unlike Gavaghan.Geodesy, whose
        /// GlobalCoordinates brings latitude into -90..90 and longitude into -180..180.
        /// </summary>
        public GlobalCoordinates(Angle latitude, Angle longitude) { Latitude = latitude; Longitude = longitude; }
        public Angle Latitude { get; }
        public Angle Longitude { get; }
    }

    /// <summary>A reference ellipsoid given by its semi-major axis and flattening.</summary>
    public class Ellipsoid
    {
        public Ellipsoid(double semiMajorAxis, double flattening)
        {
            SemiMajorAxis = semiMajorAxis;
            Flattening = flattening;
            SemiMinorAxis = semiMajorAxis * (1.0 - flattening);
        }
        public double SemiMajorAxis { get; }
        public double SemiMinorAxis { get; }
        public double Flattening { get; }
        public static readonly Ellipsoid WGS84 = new Ellipsoid(6378137.0, 1.0 / 298.257223563);
    }

    /// <summary>The geodesic between two points: its length in metres and its starting azimuth.</summary>
    public class GeodeticCurve
    {
        public GeodeticCurve(double distance, Angle azimuth) { EllipsoidalDistance = distance; Azimuth = azimuth; }
        public double EllipsoidalDistance { get; }
        public Angle Azimuth { get; }
    }

    public class GeodeticCalculator
    {
        /// <summary>Vincenty's inverse problem: distance and initial azimuth from start to end.</summary>
        public GeodeticCurve CalculateGeodeticCurve(Ellipsoid ellipsoid, GlobalCoordinates start, GlobalCoordinates end)
        {
            double a = ellipsoid.SemiMajorAxis, b = ellipsoid.SemiMinorAxis, f = ellipsoid.Flattening;
            double L = end.Longitude.Radians - start.Longitude.Radians;
            double U1 = Math.Atan((1 - f) * Math.Tan(start.Latitude.Radians));
            double U2 = Math.Atan((1 - f) * Math.Tan(end.Latitude.Radians));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, sinSigma = 0, cosSigma = 1, sigma = 0, cos2Alpha = 1, cos2SigmaM = 0;
            for (int i = 0; i < 200; i++)
            {
                double sinLambda = Math.Sin(lambda), cosLambda = Math.Cos(lambda);
                double t1 = cosU2 * sinLambda, t2 = cosU1 * sinU2 - sinU1 * cosU2 * cosLambda;
                sinSigma = Math.Sqrt(t1 * t1 + t2 * t2);
                if (sinSigma == 0) return new GeodeticCurve(0, new Angle(0));
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cos2Alpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cos2Alpha != 0 ? cosSigma - 2 * sinU1 * sinU2 / cos2Alpha : 0;
                double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
                double previous = lambda;
                lambda = L + (1 - C) * f * sinAlpha *
                    (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
                if (Math.Abs(lambda - previous) < 1e-12) break;
            }
            double u2 = cos2Alpha * (a * a - b * b) / (b * b);
            double A = 1 + u2 / 16384 * (4096 + u2 * (-768 + u2 * (320 - 175 * u2)));
            double B = u2 / 1024 * (256 + u2 * (-128 + u2 * (74 - 47 * u2)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
            double distance = b * A * (sigma - deltaSigma);
            double alpha1 = Math.Atan2(cosU2 * Math.Sin(lambda), cosU1 * sinU2 - sinU1 * cosU2 * Math.Cos(lambda));
            double degrees = alpha1 * 180.0 / Math.PI;
            if (degrees < 0) degrees += 360.0;
            return new GeodeticCurve(distance, new Angle(degrees));
        }

        /// <summary>Vincenty's direct problem: the point reached from start along a bearing after a distance in metres.</summary>
        public GlobalCoordinates CalculateEndingGlobalCoordinates(Ellipsoid ellipsoid, GlobalCoordinates start, Angle startBearing, double distance)
        {
            double a = ellipsoid.SemiMajorAxis, b = ellipsoid.SemiMinorAxis, f = ellipsoid.Flattening;
            double alpha1 = startBearing.Radians;
            double sinAlpha1 = Math.Sin(alpha1), cosAlpha1 = Math.Cos(alpha1);
            double tanU1 = (1 - f) * Math.Tan(start.Latitude.Radians);
            double cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1), sinU1 = tanU1 * cosU1;
            double sigma1 = Math.Atan2(tanU1, cosAlpha1);
            double sinAlpha = cosU1 * sinAlpha1;
            double cos2Alpha = 1 - sinAlpha * sinAlpha;
            double u2 = cos2Alpha * (a * a - b * b) / (b * b);
            double A = 1 + u2 / 16384 * (4096 + u2 * (-768 + u2 * (320 - 175 * u2)));
            double B = u2 / 1024 * (256 + u2 * (-128 + u2 * (74 - 47 * u2)));

            double sigma = distance / (b * A), cos2SigmaM = 0, sinSigma = 0, cosSigma = 1;
            for (int i = 0; i < 200; i++)
            {
                cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                    - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
                double previous = sigma;
                sigma = distance / (b * A) + deltaSigma;
                if (Math.Abs(sigma - previous) < 1e-12) break;
            }
            cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
            sinSigma = Math.Sin(sigma);
            cosSigma = Math.Cos(sigma);
            double tmp = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            double lat2 = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1,
                (1 - f) * Math.Sqrt(sinAlpha * sinAlpha + tmp * tmp));
            double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
            double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
            double L = lambda - (1 - C) * f * sinAlpha *
                (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            // The longitude is the start longitude plus the offset and is not wrapped. From 179.9°
            // on the equator, a bearing of 90° and about 22 km, this stub gives about 180.1°,
            // where the library's GlobalCoordinates would give about -179.9°.
            return new GlobalCoordinates(new Angle(lat2 * 180.0 / Math.PI), new Angle(start.Longitude.Degrees + L * 180.0 / Math.PI));
        }
    }
}
