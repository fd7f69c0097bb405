using UnityEngine;

// Handles setting parameters of the Animator component.
public class DoneAnimatorSetup
{
    // The speed that the parameter changes
    public float speedDampTime = 0.1f;

    // The response time of the parameter for angular changes
    public float angularSpeedDampTime = 0.7f;

    // The response time of the parameter for angles
    public float angleResponseTime = 0.6f;

    // The animator component to set the parameters on.
    private Animator anim;

    // The hash ID set.
    private DoneHashIDs hash;

    // Constructor
    // Store the references to the animator and hash ID set
    public DoneAnimatorSetup(Animator animator, DoneHashIDs hashIDs)
    {
        anim = animator;
        hash = hashIDs;
    }

    // Set the 'Forward' and 'Turn' float parameters
    public void Setup(float speed, float angle)
    {
        // Angle over response time: 0.3 with the default 0.6 gives a Turn target of 0.5.
        float angularSpeed = angle / angleResponseTime;

        // The damped overload eases each parameter toward its target over the damp time instead of
        // jumping.
        anim.SetFloat("Forward", speed, speedDampTime, Time.deltaTime);
        anim.SetFloat("Turn", angularSpeed, angularSpeedDampTime, Time.deltaTime);
    }
}
