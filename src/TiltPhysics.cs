/*
 * Tilts gravity sideways. In the simulator, horizontal axis input builds up currentTilt within -1
 * to 1 and rotates a visualizer, and FixedUpdate adds that tilt to gravity. Elsewhere the
 * accelerometer's x value is used instead. OnDestroy restores the base gravity for both 3D and 2D
 * physics.
 */
using UnityEngine;
using WelreNia;

namespace WelreNia
{
    public class TiltPhysics : TBBase
    {
        public Vector3 tiltPhysics = new Vector3(0, -9.81f, 0);
        public Vector3 currentTiltPhysics = Vector3.zero;
        public float smoothingFactor = 0.1f;

        public float currentTilt;

        public Transform visualizer;
        public OrientationUIMapper uiMapper;
        private FadeAfterTime fader;

        protected override void Init ()
        {
            base.Init();
            visualizer = uiMapper.GetVisualizer();
            fader = visualizer.GetComponent<FadeAfterTime>();
        }

        void FixedUpdate()
        {
            if(ReaderUtils.IsTCSimulator())
            {
                // Adds tilt times g sideways and lifts gravity by the tilt's size, e.g. base
                // (0,-9.81) with tilt 0.5 gives (4.905,-4.905), and tilt 1 gives (9.81,0).
                Physics2D.gravity = Physics.gravity = (tiltPhysics + new Vector3(currentTilt * -tiltPhysics.y, Mathf.Abs(currentTilt) * -tiltPhysics.y, 0));
                currentTiltPhysics = Physics2D.gravity;
            }
            else
            {
                Vector3 newPhysics = (tiltPhysics + new Vector3(Input.acceleration.x * -tiltPhysics.y, Mathf.Abs(Input.acceleration.x) * -tiltPhysics.y, 0));
                Physics.gravity = newPhysics;
                Physics2D.gravity = newPhysics;
            }
        }

        void OnDestroy()
        {
            Physics2D.gravity = tiltPhysics;
            Physics.gravity = tiltPhysics;
        }

        public void Reset()
        {
            currentTilt = 0;
            visualizer.localEulerAngles = new Vector3(0, 0, currentTilt * -90);

            if(fader)
            {
                fader.Reset();
            }
        }

        void Update()
        {
            // Each frame adds the axis value times smoothingFactor, e.g. a full axis at 0.1
            // reaches tilt 1 after 10 frames, so the speed depends on frame rate.
            float newTilt = Input.GetAxis("Horizontal") * smoothingFactor;
            currentTilt += newTilt;
            
            if(currentTilt > 1)
            {
                currentTilt = 1;
            }
            if(currentTilt < -1)
            {
                currentTilt = -1;
            }
            
            // Turns -90 degrees per unit of tilt, so tilt 1 shows as -90 degrees.
            visualizer.localEulerAngles = new Vector3(0, 0, currentTilt * -90);
            
            // The fade restarts only when there is input this frame.
            if(fader && newTilt != 0)
            {
                fader.Reset();
            }         
        }
    }
}
