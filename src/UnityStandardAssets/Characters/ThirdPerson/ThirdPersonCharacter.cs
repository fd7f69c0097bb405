using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(CapsuleCollider))]
    [RequireComponent(typeof(Animator))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float moveSpeed = 4f;                // Ground speed at full stick.
        public float turnSpeed = 360f;              // Degrees per second toward the move direction.
        public float aimTurnSpeed = 120f;           // Degrees per second at full aim stick.
        public float jumpPower = 6f;                // Upward speed of a jump.
        public float crouchSpeedMultiplier = 0.5f;  // Share of the speed kept while crouching.
        public float groundCheckDistance = 0.3f;    // How far below the feet still counts as ground.

        Rigidbody m_Rigidbody;
        Animator m_Animator;
        CapsuleCollider m_Capsule;
        DoneAnimatorSetup m_AnimatorSetup;
        float m_CapsuleHeight;
        Vector3 m_CapsuleCenter;
        bool m_IsGrounded;

        void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Animator = GetComponent<Animator>();
            m_Capsule = GetComponent<CapsuleCollider>();
            m_AnimatorSetup = new DoneAnimatorSetup(m_Animator, GetComponent<DoneHashIDs>());
            m_CapsuleHeight = m_Capsule.height;
            m_CapsuleCenter = m_Capsule.center;
            CheckGroundStatus();
        }

        /// <summary>
        /// Turns the character toward the world-space move direction and moves its body along it.
        /// A jump is taken only on the ground; crouching halves the capsule and slows the move.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            if (move.magnitude > 1f) move.Normalize();

            // The angle to the move direction, in the character's own frame.
            Vector3 localMove = transform.InverseTransformDirection(move);
            float turnAmount = move.magnitude > 0f ? Mathf.Atan2(localMove.x, localMove.z) : 0f;
            float turnStep = turnSpeed * Time.deltaTime;
            transform.Rotate(0, Mathf.Clamp(turnAmount * Mathf.Rad2Deg, -turnStep, turnStep), 0);

            CheckGroundStatus();
            Vector3 velocity = move * moveSpeed * (crouch ? crouchSpeedMultiplier : 1f);
            velocity.y = m_IsGrounded ? (jump ? jumpPower : 0f) : m_Rigidbody.velocity.y;
            m_Rigidbody.velocity = velocity;

            m_Capsule.height = crouch ? m_CapsuleHeight / 2f : m_CapsuleHeight;
            m_Capsule.center = crouch ? m_CapsuleCenter / 2f : m_CapsuleCenter;
            m_Animator.SetBool("Crouch", crouch);
            m_Animator.SetBool("OnGround", m_IsGrounded);
            m_AnimatorSetup.Setup(move.magnitude, turnAmount);
        }

        /// <summary>
        /// Turns the character with the aim stick.
        /// </summary>
        public void Aiming(float h, float v)
        {
            transform.Rotate(0, h * aimTurnSpeed * Time.deltaTime, 0);
        }

        // On the ground the feet rest on it and gravity is off; in the air gravity pulls the body down.
        void CheckGroundStatus()
        {
            RaycastHit hit;
            m_IsGrounded = Physics.Raycast(transform.position + Vector3.up * 0.1f, -Vector3.up, out hit, 0.1f + groundCheckDistance)
                && m_Rigidbody.velocity.y <= 0f;
            if (m_IsGrounded)
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            m_Rigidbody.useGravity = !m_IsGrounded;
        }
    }
}
