using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class MultiCam : MonoBehaviour
    {
        [SerializeField] private float m_MoveSpeed = 3; // How fast the rig will move to keep up with the target's position.
        [SerializeField] private float m_TurnSpeed = 1; // How fast the rig will turn to keep up with the target's rotation.
        [SerializeField] private float m_RollSpeed = 0.2f; // How fast the rig will roll (around Z axis) to match target's roll.
        [SerializeField] private bool m_FollowVelocity = false; // Whether the rig will rotate in the direction of the target's velocity.
        [SerializeField] private bool m_FollowTilt = true; // Whether the rig will tilt (around X axis) with the target.
        [SerializeField] private float m_SpinTurnLimit = 90;// The threshold beyond which the camera stops following the target's rotation.
        [SerializeField] private float m_TargetVelocityLowerLimit = 4f;// the minimum velocity above which the camera turns towards the object's velocity
        [SerializeField] private float m_SmoothTurnTime = 0.2f; // the smoothing for the camera's rotation

        private float m_LastFlatAngle; // The target's heading on the previous frame
        private float m_CurrentTurnAmount; // How much to turn the camera
        private float m_TurnSpeedVelocityChange; // The change in the turn speed velocity
        
        private Vector3 m_RollUp = Vector3.up;
        /// <summary>
        /// Declaration order matters: SwitchCamera uses type++ to step follow, then velocity, then
        /// fix.
        /// </summary>
        private enum camtype{follow,velocity,fix};
        private camtype type;
        private CameraSettings tarsettings;

        public Vector3 StartOffset = new Vector3(10,10,20);
        public  Transform m_Target;    // The target object to follow.
        public Transform FixedPoint;
        
        private int fixedindex=0;
		private bool fixedcam=false;
        private Rigidbody targetRigidbody;
		private Transform offset;

		private Transform cam;
		private Vector3 defcampos;
		private Quaternion defrot;
        /// <summary>
        /// Lowest height the follow rig may sit at; stays -10 when the scene has no WaterLevel.
        /// </summary>
        private float minheight=-10;

		private Vector3 curr=Vector3.zero;
		private Vector3 currp=Vector3.zero,velocity=Vector3.zero;
		private float currz,velocurrz;
		private float currx,velocurrx;
		private float time=0;

        public Transform Target
        {
            get { return m_Target; }
            set
            {
                m_Target = value;

                tarsettings=m_Target.GetComponent<CameraSettings>();
                targetRigidbody = m_Target.GetComponent<Rigidbody>();
                cam = GetComponentInChildren <Camera>().transform;
                

            }
        }

        /// <summary>
        /// Does nothing unless the target has CameraSettings. In fix mode each call shows the next
        /// fixed point, and after the last one it returns to follow.
        /// </summary>
        void SwitchCamera(object[] A)
        {
            if(tarsettings)
            {

				// Fix is not incremented, so repeated switches stay in fix and walk the
				// FixedPoints list.
				if (type != camtype.fix) type++;
				switch (type)
				{
				case camtype.fix:
					// This branch is also taken when FixedPoints is empty, and the camera goes
					// straight back to follow.
					if (fixedindex >= tarsettings.FixedPoints.Length)
					{
						fixedindex = 0;
						goto case camtype.follow;
					}
					else
					{
						FixedPoint = tarsettings.FixedPoints[fixedindex];
						fixedindex++;
					}
					break;
				case camtype.follow:
                        type = camtype.follow;
						// Velocity and fix modes move the child camera in world space, so its
						// stored local pose is restored here.
						cam.localPosition=defcampos;
						cam.localRotation=defrot;
						break;
				case camtype.velocity:
                        
						repos();
						break;
				}
            }
        }

		void Awake()
		{
			GameGUI.RegisterP("cameraswitch",SwitchCamera);	
		}

        private void Start()
        {
			// This grandchild carries the follow-mode forward and sideways offset set in
			// LateUpdate.
			offset=transform.GetChild(0).GetChild(0);
            if (!m_Target)
            {
                m_Target = GameManager.GetPlayer().transform;
                tarsettings=m_Target.GetComponent<CameraSettings>();
            }
            tarsettings=Target.GetComponent<CameraSettings>();
            targetRigidbody = m_Target.GetComponent<Rigidbody>();
			cam = GetComponentInChildren <Camera>().transform;
			defcampos=cam.localPosition;
			defrot=cam.localRotation;

            if (FindObjectOfType<WaterLevel>())
                minheight = FindObjectOfType<WaterLevel>().level;

			GameManager.PlayerChanged+=PlayerChanged; 

        }
		void OnDestroy()
		{
			// Unsubscribes so GameManager does not call into a destroyed rig.
			GameManager.PlayerChanged-=PlayerChanged; 
		}
		public void PlayerChanged(GameObject g)
		{ 
			Target = g.transform;
		}

		/// <summary>
		/// The fly-by starts at target plus StartOffset and drifts with the target's horizontal
		/// velocity as it was at this moment.
		/// </summary>
		public void repos()
		{
			curr=Target.position + StartOffset;
			velocity=targetRigidbody.velocity;
			velocity.y=0;
			time=0;
		}

		void LateUpdate()
		{
			switch (type) {
			case camtype.fix:
				
				cam.position=FixedPoint.position;
				cam.rotation=FixedPoint.rotation;
				break;
			case camtype.velocity:


				time+=Time.deltaTime;
				// The fly-by restarts every 3 seconds so the camera does not drift too far from
				// the target.
				if(time>3)repos();
				curr+=velocity*Time.deltaTime;
				cam.position = curr;
				cam.LookAt(m_Target);

				break;
			case camtype.follow:


			float delta = Time.deltaTime;
			if(delta <= 0 || m_Target == null)
				return;
			
				// Above speed 10 the rig eases back by 1.5 over about 1 s, and returns faster,
				// over 0.5 s.
				if(targetRigidbody.velocity.magnitude>10){
					currz = Mathf.SmoothDamp(currz,-1.5f,ref velocurrz,1f);
					}
				else currz = Mathf.SmoothDamp(currz,0,ref velocurrz,.5f);

					// A yaw rate beyond ±0.5 rad/s shifts the rig 2 units sideways toward the
					// turn.
					if(targetRigidbody.angularVelocity.y>0.5f)
						currx = Mathf.SmoothDamp(currx,2,ref velocurrx,1f);
					else
						if(targetRigidbody.angularVelocity.y<-0.5f)
							currx = Mathf.SmoothDamp(currx,-2,ref velocurrx,1f);
					else
							currx = Mathf.SmoothDamp(currx,0,ref velocurrx,1f);
			
			offset.localPosition=Vector3.forward*currz + Vector3.right*currx;
			

            Vector3 targetForward = m_Target.forward;
            Vector3 targetUp = m_Target.up;
            
            if (m_FollowVelocity && Application.isPlaying)
            {
                // in follow velocity mode, the camera's rotation is aligned towards the object's velocity direction
                // but only if the object is traveling faster than a given threshold.

                if (targetRigidbody.velocity.magnitude > m_TargetVelocityLowerLimit)
                {
                    // velocity is high enough, so we'll use the target's velocty
                    targetForward = targetRigidbody.velocity.normalized;
                    targetUp = Vector3.up;
                }
                else
                {
                    targetUp = Vector3.up;
                }
                m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, 1, ref m_TurnSpeedVelocityChange, m_SmoothTurnTime);
            }
            else
            {
                // we're in 'follow' mode, the camera's rotation is aligned with the object's rotation
                
                // This section allows the camera to stop following the target's rotation when the target is spinning too fast.
                float currentFlatAngle = Mathf.Atan2(targetForward.x, targetForward.z)*Mathf.Rad2Deg;
                if (m_SpinTurnLimit > 0)
                {
                    float targetSpinSpeed = Mathf.Abs(Mathf.DeltaAngle(m_LastFlatAngle, currentFlatAngle))/delta;
                    // With a limit of 90: spin of 90°/s or more gives 0, 67.5°/s or less gives 1,
                    // and 78.75°/s gives 0.5.
                    float desiredTurnAmount = Mathf.InverseLerp(m_SpinTurnLimit, m_SpinTurnLimit*0.75f, targetSpinSpeed);
                    // Turning is released within 0.1 s when spin rises and regained over 1 s.
                    float turnReactSpeed = (m_CurrentTurnAmount > desiredTurnAmount ? .1f : 1f);
                    if (Application.isPlaying)
                    {
                        m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, desiredTurnAmount,
                                                               ref m_TurnSpeedVelocityChange, turnReactSpeed);
                    }
                    else
                    {
                        // for editor mode, smoothdamp won't work because it uses deltaTime internally
                        m_CurrentTurnAmount = desiredTurnAmount;
                    }
                }
                else
                {
                    m_CurrentTurnAmount = 1;
                }
                m_LastFlatAngle = currentFlatAngle;
                }

            // camera position snaps to target position:
            transform.position = m_Target.position;
            
            // camera's rotation is split into two parts, which can have independend speed settings:
            // rotating towards the target's forward direction (which encompasses its 'yaw' and 'pitch')
            if (!m_FollowTilt)
            {
                targetForward.y = 0;
                // A target pointing straight up or down flattens to a zero vector, which
                // LookRotation cannot use.
                if (targetForward.sqrMagnitude < float.Epsilon)
                {
                    targetForward = transform.forward;
                }
            }
            var rollRotation = Quaternion.LookRotation(targetForward, m_RollUp);

            // and aligning with the target object's up direction (i.e. its 'roll')
            m_RollUp = m_RollSpeed > 0 ? Vector3.Slerp(m_RollUp, targetUp, m_RollSpeed*delta) : Vector3.up;
            transform.rotation = Quaternion.Lerp(transform.rotation, rollRotation, m_TurnSpeed*m_CurrentTurnAmount*delta);
            curr=transform.position; 
            // Only in follow mode, the rig is kept at or above the water level.
            if(curr.y<minheight)curr.y=minheight;
            transform.position=curr;
                break;
            }
        }
    }
}
