// Stand-in for UnityEngine.Gyroscope (Unity engine): the device gyro; the host sets its readings.
namespace UnityEngine {
    public class Gyroscope {
        Quaternion attitudeValue = Quaternion.identity;
        Vector3 rotationRateValue;
        Vector3 userAccelerationValue;

        public bool enabled { get; set; }

        // While disabled the gyro reports no rotation and no motion.
        public Quaternion attitude {
            get { return enabled ? attitudeValue : Quaternion.identity; }
            set { attitudeValue = value; }
        }

        // Radians per second about each axis.
        public Vector3 rotationRateUnbiased {
            get { return enabled ? rotationRateValue : Vector3.zero; }
            set { rotationRateValue = value; }
        }

        // In g, without gravity.
        public Vector3 userAcceleration {
            get { return enabled ? userAccelerationValue : Vector3.zero; }
            set { userAccelerationValue = value; }
        }
    }
}
