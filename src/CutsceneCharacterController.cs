/*
 * Drives a cutscene actor. A NavMeshAgent moves it, and the Animator receives its speed and weapon
 * ID. An attached weapon is updated once per physics step unless the RagdollHelper reports it
 * ragdolled. Cutscene items call SetDestination, Aim, Shoot and SetCurrentWeapon on it.
 */
using UnityEngine;
using UnityEngine.AI;

public class CutsceneCharacterController : MonoBehaviour {

    private NavMeshAgent navMeshAgent;
    private Animator animator;
    public Weapon currentWeapon;
    public Transform boneForWeapon;

    private float lastFixedTime;
    private RagdollHelper m_ragdollHelper;

    void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        m_ragdollHelper = GetComponent<RagdollHelper>();
        // Without an assigned bone, weapons attach to the humanoid right hand; root motion stays
        // off so only the agent moves the body.
        if (boneForWeapon == null)
        {
            boneForWeapon = animator.GetBoneTransform(HumanBodyBones.RightHand);
        }
        animator.applyRootMotion = false;
    }

    public void SetDestination(Vector3 target)
    {
        navMeshAgent.SetDestination(target);
    }

    public void Aim(Vector3 target)
    {
        // The target's height is replaced by our own so the turn is only around the vertical axis:
        // target (5,10,3) seen from height 0 becomes (5,0,3).
        var t = new Vector3(target.x, transform.position.y, target.z);
        transform.LookAt(t);
    }

    public void Stop()
    {
        navMeshAgent.Stop();
    }

    void Update()
    {
        animator.SetFloat("Forward", navMeshAgent.velocity.magnitude);
    }

    private void LateUpdate()
    {
        //Weapon
        if (Time.fixedTime > lastFixedTime)
        {
            lastFixedTime = Time.fixedTime;
            if(m_ragdollHelper.ragdolled == false)
            {
                if (currentWeapon)
                    currentWeapon.ManualUpdate(Time.fixedDeltaTime);
            }
        }
    }

    public void Shoot()
    {
        if (currentWeapon)
        {
            currentWeapon.WeaponAmmo = 99;
            currentWeapon.SingleAttack(0.0f);
        }
    }

    public void StopShooting()
    {
        if (currentWeapon)
        {
            currentWeapon.StopAttack();
        }
    }

    public void SetCurrentWeapon(Weapon.WeaponID weapon)
    {
        // The previous weapon object is destroyed before a new copy of the asset weapon is
        // created, so the actor holds one weapon instance.
        if (currentWeapon)
            Destroy(currentWeapon.gameObject);
        var newWeapon = WeaponAsset.Instance.GetWeapon(weapon);

        GameObject weaponGO = Instantiate(newWeapon.gameObject);
        currentWeapon = weaponGO.GetComponent<Weapon>();
        currentWeapon.transform.SetParent(boneForWeapon);
        currentWeapon.transform.localPosition = Vector3.zero;
        currentWeapon.transform.localRotation = new Quaternion();

        animator.SetFloat("WeaponID", (int)currentWeapon.weaponID);
    }
}
