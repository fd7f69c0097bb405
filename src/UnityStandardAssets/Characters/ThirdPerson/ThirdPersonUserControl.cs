using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
        private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;             // The current forward direction of the camera
        private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
        private bool m_Jump;
        public GameObject bodySpine;
        private Animator anim;
        public float forwardMultiplier = 6.0f;
        public float hSpeed = 10f;
        public float vSpeed = 10f;
        public float rotateReturnSpeed = 1;


        private void Start()
        {
            // get the transform of the main camera
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
            }

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter>();
            anim = GetComponent<Animator>();
        }


        private void Update()
        {
            // Latch the press: GetButtonDown is true for one rendered frame only, and FixedUpdate
            // may not run in that frame, so the flag stays set until the physics step consumes it.
            if (!m_Jump)
            {
                m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
            }
        }


        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            // Movement is ignored until TitleCam.Step2 sets gameStarted.
            if (GameManager.gameStarted)
            {
                // The camera is looked up again each step because the title scene hands over to a
                // different camera. Without one, the move is world-relative.
                m_Cam = Camera.main != null ? Camera.main.transform : null;
                // read inputs
                float h = CnControls.CnInputManager.GetAxis("Horizontal");
                float v = CnControls.CnInputManager.GetAxis("Vertical");
                bool crouch = Input.GetKey(KeyCode.C);
                int controlstyle = anim.GetInteger("ControlStyle");
                // calculate move direction to pass to character
                if (m_Cam != null)
                {
                    // calculate camera relative direction to move:
                    m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                    m_Move = v * m_CamForward + h * m_Cam.right;
                }
                else
                {
                    // we use world-relative directions in the case of no main camera
                    m_Move = v * Vector3.forward + h * Vector3.right;
                }

                // pass all parameters to the character control script
                m_Character.Move(m_Move, crouch, m_Jump);
                // Cleared after use so one press gives one jump.
                m_Jump = false;
            }
        }

        /// <summary>
        /// Aim input is forwarded every frame, before the game has started as well; only movement
        /// is gated.
        /// </summary>
        private void LateUpdate()
        {
            float h = CnControls.CnInputManager.GetAxis("AimHorizontal") ;
            float v = CnControls.CnInputManager.GetAxis("AimVertical");
            m_Character.Aiming(h, v);
        }
    }
}
