using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class AICharacterControlPolice : MonoBehaviour
    {
		public Transform target;
        public UnityEngine.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacterPolice character { get; private set; } // the character we are controlling
        public Animator anim;
        public Transform[] points;
        private int destPoint = 0;

        private void Start()
        {
            agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacterPolice>();
            anim = GetComponent<Animator>();

	        // The agent plans the path but does not turn the body; turning is left to the
	        // character through Move.
	        agent.updateRotation = false;
	        agent.updatePosition = true;

			// Start sends the agent toward the first patrol point, but Update re-aims it at the
			// target whenever one is set.
			GotoNextPoint ();
        }


        private void Update()
        {      
			if (target != null) {
					agent.SetDestination (target.position);
					character.Move (agent.desiredVelocity, false, false, 0, 0);
			} else {
		                Patrol();
		                character.Move(Vector3.zero, false, false, 0, 0);
		                      
	            }
        
        }
		void Patrol () {


			agent.speed = 0.4f;
			anim.SetFloat("Forward", agent.speed);
			 if (agent.remainingDistance < 0.5f) {


			
				GotoNextPoint ();
			}

		}
		void GotoNextPoint() {
			// Returns if no points have been set up
			if (points.Length == 0) {
				return;
			}
			// Set the agent to go to the currently selected destination.
			agent.destination = points[destPoint].position;
			// Choose the next point in the array as the destination,
			// cycling to the start if necessary.
			destPoint = (destPoint + 1) % points.Length; 



		}

    }
}
