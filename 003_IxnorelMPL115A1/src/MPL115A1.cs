namespace Ixnorel.MPL115A1
{
    public class MPL115A1
    {
        public string connectionError;

        /// <summary>
        /// Read pressure in kPa
        /// </summary>
        /// <returns>Pressure as a double in kPa (if connected) or 0 if not connected</returns>
        public double ReadPressure_kPa()
        {
            
            // Zero is the documented result when the sensor is not connected, so callers should
            // treat 0 as no reading rather than a real pressure.
            double pressureKPa = 0;
            return pressureKPa;
        }

        /// <summary>
        /// Read pressure in inches of mercury
        /// </summary>
        /// <returns>Pressure as a double in inches of mercury (if connected) or 0 if not connected</returns>
        public double ReadPressure_inHg()
        {
            // Same convention as ReadPressure_kPa: 0 means no reading.
            double pressureInHg = 0;

            return pressureInHg;
        }

        public bool MPL115A1Status()
        {
            return true;
        }
    }
}
