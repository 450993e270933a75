/*
 * Drives one falling food item: it starts at startHeight, falls each frame, scales its ground
 * shadow with height and slows once its parachute opens. When its trigger touches a
 * SkyDiversFoodCatcher, it compares its foodTypes with the catcher's target, reports a catch or a
 * miss to the SkyDivers manager, then plays a landing reaction and destroys itself a second later.
 */
using UnityEngine;

public class SkyDiversFood : MonoBehaviour {

    #region VARIABLES
    [Header("Food Properties")]
    //food type items 
    public FoodType[] foodTypes;

    [Header("Food Components")]
    //the sprite object
    public Transform foodArt;
    public SpriteRenderer shadow;
    public ParticleSystem particleFx;
    public Color particleColor;
    public MITEVIK.SkyDivers gameManager;
    public Animator anim;
    public GameObject splat;

    [Header("Movement Variables")]
    public float fallSpeed = 0.005f;
    public float parachuteDrag = 0.2f;

    float shadowScaleMin = 0.1f;
    float shadowScaleMax = 0.55f;

    public float startHeight = 5f;
    public float shadowSizeModifier = 1;

    /// <summary>
    /// Fraction of startHeight below which the parachute opens.
    /// </summary>
    float parachuteDeployHeight = 0.5f;

    float distanceFromGround;

    bool hasLanded;
    bool parachuteHasDeployed;

    int _parachuteDeployHash = Animator.StringToHash("ParachuteDeploy");
    int _initSortedHash = Animator.StringToHash("InitSorted");
    int _failHash = Animator.StringToHash("Fail");
    #endregion
    #region METHODS
    // Use this for initialization
    void Start()
    {
        initSkyDiver();
    }

    public void initSkyDiver()
    {
        anim = GetComponent<Animator>();
        // Lifts the food to startHeight and drops its shadow to ground level y 0 beneath it.
        transform.position = new Vector3(transform.position.x, startHeight, transform.position.z);
        shadow.transform.position = new Vector3(transform.position.x, 0, transform.position.z);

    }

    // Update is called once per frame
    void Update()
    {
        if (!hasLanded)
        {
            // 1 at startHeight and 0 at the ground; y 2.5 with startHeight 5 gives 0.5, so the
            // shadow scale is Lerp(0.55, 0.1, 0.5) = 0.325 times shadowSizeModifier, growing as
            // the food nears the ground.
            distanceFromGround = transform.position.y / startHeight;

            //uses the difference in height between the food and the ground to dynamically change the size of the shadow 
            shadow.transform.localScale = new Vector3(Mathf.Lerp(shadowScaleMax, shadowScaleMin, distanceFromGround) * shadowSizeModifier, Mathf.Lerp(shadowScaleMax, shadowScaleMin, distanceFromGround) * shadowSizeModifier, 1);
            shadow.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }


        //deploy the Parachute 
        if (distanceFromGround < parachuteDeployHeight + Random.Range(-0.05f, 0.02f) && !parachuteHasDeployed)
        {
            // The threshold gets a fresh random offset every frame, so the parachute opens between
            // about 0.45 and 0.52 of the start height; the flag keeps it to one deployment.
            deployParachute();
            anim.Play(_parachuteDeployHash);
        }

        //keeps the food object from falling past the ground 
        if (transform.position.y > 0)
        {
            // Movement stops once y reaches zero or below; the last frame's overshoot is kept.
            move();
        }
    }

    void move()
    {
        transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);
    }
    void deployParachute()
    {
        // Drag multiplies the speed once, so 0.005 times 0.2 gives 0.001.
        fallSpeed *= parachuteDrag;
        parachuteHasDeployed = true;
    }

    /// <summary>
    /// When the food object lands on the player, check the player's tag and call appropriate methods. 
    /// </summary>
    /// <param name="collider"></param>
    private void OnTriggerEnter(Collider collider)
    {


        // Only the first contact with a catcher counts; both landing actions set hasLanded.
        if (!hasLanded)
        {
            //object responsible for catching the food    
            SkyDiversFoodCatcher _catcher = collider.gameObject.GetComponent<SkyDiversFoodCatcher>();
            if (_catcher != null)
            {
                //records here 
                bool isSuccess = false;

                foreach (FoodType fType in foodTypes)
                {
                    // Every entry equal to the catcher's target calls successfulCatch; a food with
                    // no matching entry is a miss and ends the round.
                    if (fType == _catcher.targetFoodType)
                    {
                        Debug.Log("Success");
                        gameManager.successfulCatch();
                        SuccessLandingActions();
                        isSuccess = true;
                    }
                }

                if (!isSuccess)
                {
                    Debug.Log("Fail");
                    gameManager.endSkyDivers(false, this);
                    FailLandingActions();
                }
            }
        }
    }

    void SuccessLandingActions()
    {
        hasLanded = true;
        // The sorting target follows the x position at the catch: x 0.25 goes right, x 0.1 to the
        // centre and x -0.5 left.
        if (transform.position.x >= 0.2f)
        {
            LeanTween.move(gameObject, gameManager.endPosR.position, 1f);
        }
        else if(transform.position.x > -0.3f && transform.transform.position.x < 0.3f)
        {
            LeanTween.move(gameObject, gameManager.endPosC.position, 1f);
        }
        else
        {
            LeanTween.move(gameObject, gameManager.endPosL.position, 1f);
        }
        
       
        anim.Play(_initSortedHash);
        Destroy(shadow.gameObject);
        // Destroyed after one second, the same length as the move tween; the shadow goes at once.
        Destroy(gameObject, 1f);
    }
    void FailLandingActions()
    {
        hasLanded = true;
        anim.Play(_failHash);
        // The splat appears 0.2 units below the food, tinted with particleColor.
        GameObject _splat = Instantiate(splat, transform.position - Vector3.up * 0.2f, Quaternion.identity) as GameObject;
        SpriteRenderer spriteRenderer = _splat.GetComponent<SpriteRenderer>();
        spriteRenderer.color = particleColor;

        Destroy(shadow.gameObject);
        Destroy(gameObject, 1f);
    }
    #endregion
}
