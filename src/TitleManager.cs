/*
 * Start caches both animators and runs a timed title coroutine. It sets the robber's Forward
 * parameter to 1, then the sheriff's 0.1 seconds later. After 8 more seconds both cars are
 * destroyed, and 2 seconds after that PlayerInSight is set on the sheriff.
 */
using UnityEngine;
using System.Collections;

public class TitleManager : MonoBehaviour
{

    // Declare Variables

    public GameObject car1, sheriffCar1, robber1, sheriff1, sheriff1BulletSpawn;
    private GameObject bulletClone;
    public GameObject bulletPrefab;
    public Animator robber1Anim, sheriff1Anim;

    void Start()
    {
        
        // The coroutine needs these references, so they are fetched before it starts.
        robber1Anim = robber1.GetComponent<Animator>();
        sheriff1Anim = sheriff1.GetComponent<Animator>();
        StartCoroutine(TitleAnims());

        

    }

    void Update()
    {

    }

    IEnumerator TitleAnims()
    {
        robber1Anim.SetFloat("Forward",1);

        yield return new WaitForSeconds(0.1f);

        sheriff1Anim.SetFloat("Forward", 1);

        yield return new WaitForSeconds(8);

        Destroy(car1);
        Destroy(sheriffCar1);

        yield return new WaitForSeconds(2);

        sheriff1Anim.SetBool("PlayerInSight",true);

        

    }

    

}
