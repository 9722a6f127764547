/*
 * Looks up reference white tristimulus values, scaled so Y is 100, for a standard illuminant and
 * observer.
 */
namespace LorlaVik
{
    public static class IdealWhite
    {
        public static XYZWeighting getIdealWhiteXYZWeighting(IlluminantType Illuminant, ObserverType Observer)
        {
            // Stays null for any illuminant other than A, D65 or F2 and for any observer other
            // than the two handled, so callers must check for null.
            XYZWeighting whiteXYZWeighting = null;
            if (Observer == ObserverType.TenDegrees)
            {
                switch (Illuminant)
                {
                    case IlluminantType.A:
                        // Ten-degree values differ from the two-degree ones below because the
                        // observer's colour matching functions differ; D65 X is 94.781 here and
                        // 95.047 there.
                        whiteXYZWeighting = new XYZWeighting(111.061, 100.0, 35.205);
                        break;
                    case IlluminantType.D65:
                        whiteXYZWeighting = new XYZWeighting(94.781, 100.0, 107.352);
                        break;
                    case IlluminantType.F2:
                        whiteXYZWeighting = new XYZWeighting(102.792, 100.0, 56.726);
                        break;
                }
            }
            else if (Observer == ObserverType.TwoDegrees)
            {
                switch (Illuminant)
                {
                    case IlluminantType.A:
                        whiteXYZWeighting = new XYZWeighting(109.850, 100.0, 35.585);
                        break;
                    case IlluminantType.D65:
                        whiteXYZWeighting = new XYZWeighting(95.047, 100.0, 108.883);
                        break;
                    case IlluminantType.F2:
                        whiteXYZWeighting = new XYZWeighting(98.803, 100.0, 55.776);
                        break;
                }
            }
            
            return whiteXYZWeighting;
        }
    }
}
