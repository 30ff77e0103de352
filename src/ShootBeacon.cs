/*
 * Aims the gun and fires beacons on the shoot input, with the behaviour picked by beaconType. In
 * Normal and Flux mode, the gun turns toward the mirror while it is on screen and ahead of the
 * player. Each such shot spawns a projectile that gets a landing point on the mirror when a
 * raycast hits it. Local mode instead places a small beacon on the planet surface, can activate
 * the artifact it lands inside, keeps up to three recent beacons, and on side A or a mirror planet
 * copies it onto the mirror. SetBeaconType sets the fire rate, decay and travel time that shooting
 * reads.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ShootBeacon : MonoBehaviour
{
    public LevelManager         levelManager;
    public GameObject           projectile;
    public Transform            mirror;
    public Transform            planet;
    public Transform            player;
    public Camera               cam;
    public bool                 shootingActive;
    public AudioSource          shootaudio;
    public AudioClip            shootLocalAudio, shootFluxAudio;
    /// <summary>
    /// Used as a shift for the raycast mask, so 9 gives 1 &lt;&lt; 9 = 512, matching only that
    /// layer.
    /// </summary>
    public int                  collisionLayer;
    public GameObject           localBeacon;
    /// <summary>
    /// Angle in degrees that a local beacon is turned around the planet away from the gun before
    /// being snapped to the surface.
    /// </summary>
    public int                  localBeaconDistance;

    //artifacts:
    public HouseOfMove          houseOfMove;
    public ConstellationArtefact constellationArtifact;

    private int                 speed;
    private float               lastShot;
    
    private float               fireRate;
    private float               decaySpeed;
    private float               travelTime;
    
    /// <summary>
    /// Recent local beacons, oldest first, capped at three; the list is emptied whenever the player
    /// moves.
    /// </summary>
    public Array lastBeaconArray;
    /// <summary>
    /// Counts only Normal and Flux shots.
    /// </summary>
    public int beaconShot;

    public BeaconType beaconType;

    public ShootBeacon()
    {
        collisionLayer = 9;
        localBeaconDistance = 7;

        speed = 5;

        lastBeaconArray = new Array();

        beaconType = BeaconType.Normal;
    }

    public virtual void Start()
    {
        // With lastShot at 0, the first shot is allowed once Time.time exceeds fireRate.
        lastShot = 0;
        SetBeaconType(beaconType);
    }

    /// <summary>
    /// Only Flux assigns shootaudio.clip; the other types keep whatever clip is already set.
    /// </summary>
    public virtual void SetBeaconType(BeaconType type)
    {
        beaconType = type;
        switch (beaconType)
        {
            case BeaconType.Normal:
                fireRate = 0.3f;
                decaySpeed = 0.1f;
                travelTime = 1.5f;
                break;
            case BeaconType.Flux:
                fireRate = 0.07f;
                decaySpeed = 0.8f;
                travelTime = 0.1f;
                shootaudio.clip = shootFluxAudio;
                break;
            case BeaconType.Local:
                fireRate = 0.3f;
                decaySpeed = 0.08f;
                travelTime = 0.5f;
                break;
        }
    }

    public virtual void Update()
    {
        var myTransform = transform;
        bool setParent = false;

        // The player-to-mirror vector drives the aim, the tracking check and the projectile's
        // second path point.
        Vector3 playerMirror = mirror.position - player.transform.position;

        Vector3 viewPos = cam.WorldToViewportPoint(mirror.position);
        float dotProduct = Vector3.Dot(playerMirror, player.transform.forward); //checks if player is behind the mirror

        //if the mirror is in FoV the gun tracks it's position
        if ((beaconType == BeaconType.Normal || beaconType == BeaconType.Flux) &&
            viewPos.x > 0 && viewPos.x < 1 && viewPos.y > 0.3f && viewPos.y < 1 && dotProduct > 0)
        {
            // Reaching here needs the mirror within viewport x 0 to 1 and y 0.3 to 1, plus a
            // positive dot product, meaning it lies ahead of the player.
            Quaternion lookAt = Quaternion.LookRotation(playerMirror);
            // Lerping by deltaTime * speed eases toward the target; at 60 fps that is 1/60 * 5,
            // about 0.083 of the remaining turn per frame.
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, lookAt, Time.deltaTime * speed);
            // Tells ShootProjetile the mirror is tracked, which lets it raycast for a landing
            // point.
            setParent = true;
        }
        else
        {
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, player.transform.rotation,
                Time.deltaTime * speed);
        }

        // Rate limit: with Normal's 0.3 s, a shot at t = 2.0 blocks the next one until after t =
        // 2.3.
        if (Time.time - lastShot > fireRate && InputManager.GetShootButton() && shootingActive)
        {
            lastShot = Time.time;

            if (beaconType == BeaconType.Normal || beaconType == BeaconType.Flux)
            {
                shootaudio.pitch = Random.Range(1.0f, 1.1f);
                shootaudio.Play();
                beaconShot++;
                ShootProjetile(setParent, playerMirror);
            }
            else if (beaconType == BeaconType.Local)
            {
                //instantiate beacon Local behavior
                GameObject newBeacon = (GameObject) Instantiate(localBeacon, myTransform.position, Quaternion.identity);
                // The beacon is parented to the planet and turned about the gun's right axis
                // around the planet centre. It is then pushed out to radius localScale.x - 0.3, so
                // a scale of 5 puts it 4.7 units from the centre.
                newBeacon.transform.parent = planet;
                newBeacon.transform.RotateAround(planet.transform.position, myTransform.right, localBeaconDistance);

                Vector3 planetToBeacon = newBeacon.transform.position - planet.transform.position;
                newBeacon.transform.position = planet.transform.position + planetToBeacon.normalized*(planet.transform.localScale.x - 0.3f);

                newBeacon.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                LocalBeaconBehavior script = (LocalBeaconBehavior) newBeacon.GetComponent(typeof (LocalBeaconBehavior));
                script.decaySpeed = decaySpeed;
                script.gun = myTransform;
                script.shootLocalAudio = shootLocalAudio;
                
                // Bounds.Contains tests the collider's axis-aligned box, so a beacon inside that
                // box but outside the actual shape still activates the house or artifact.
                if (houseOfMove)
                    if (houseOfMove.gameObject.collider.bounds.Contains(newBeacon.transform.position))
                       houseOfMove.ActivateHouse();

                if (constellationArtifact)
                    if (constellationArtifact.gameObject.collider.bounds.Contains(newBeacon.transform.position))
                        constellationArtifact.Activate();
                
                // When three are stored, the oldest is shifted out and destroyed before the new
                // one is pushed, keeping at most three.
                if (lastBeaconArray.length >= 3)
                {
                    var old = lastBeaconArray.Shift();
                    Destroy(old as GameObject);
                }
                lastBeaconArray.Push(newBeacon);

                // The mirror copy takes the original's local position, now relative to the mirror.
                // Only its decaySpeed is set, and it is not added to lastBeaconArray.
                if (levelManager.sideA || SideBGenarator.isMirror)
                {
                    GameObject newMirrorBeacon = (GameObject)Instantiate(localBeacon, mirror.position, Quaternion.identity);
                    newMirrorBeacon.transform.parent = mirror;
                    newMirrorBeacon.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    newMirrorBeacon.transform.localPosition = newBeacon.transform.localPosition;
                    script = (LocalBeaconBehavior)newMirrorBeacon.GetComponent(typeof(LocalBeaconBehavior));
                    script.decaySpeed = decaySpeed;
                }
            }
        }

        // Any movement input drops the stored references, so earlier beacons are no longer
        // destroyed by the three-beacon cap.
        if (InputManager.GetMovementX() != 0 || InputManager.GetMovementY() != 0)
        {
            lastBeaconArray.Clear();
        }
    }

    /// <summary>
    /// Spawns the projectile at the gun, giving it a path from the gun position (p1) to a point 3
    /// units along the player-to-mirror direction (p2).
    /// </summary>
    public virtual void ShootProjetile(bool setParent, Vector3 playerMirror)
    {
        GameObject spawnedProjectile = (GameObject) Instantiate(projectile, transform.position, transform.rotation);
        var spawnerScript = (BeaconSpawner) spawnedProjectile.GetComponent(typeof (BeaconSpawner));
        spawnerScript.mirror = mirror;
        spawnerScript.planet = planet;
        spawnerScript.p1 = transform.position;

        Vector3 offset = transform.position + playerMirror.normalized*3;

        spawnerScript.p2 = offset;
        spawnerScript.decaySpeed = decaySpeed;
        spawnerScript.travelTime = travelTime;

        RaycastHit hitInfo = new RaycastHit();
        // The ray follows the player-to-mirror direction on collisionLayer only, and a hit adds a
        // landingPoint child of the mirror facing the surface normal. Without tracking or a hit,
        // the projectile has no landing point and is destroyed after 3 seconds.
        if (setParent &&
            Physics.Raycast(player.transform.position, mirror.position - player.transform.position, out hitInfo,
                Mathf.Infinity, 1 << collisionLayer))
        {
            GameObject poitObject = new GameObject("landingPoint");
            poitObject.transform.position = hitInfo.point;
            poitObject.transform.up = hitInfo.normal;
            poitObject.transform.parent = mirror;
             
            spawnerScript.landingPoint = poitObject.transform;
        }
        else
            Destroy(spawnedProjectile, 3);
    }
}
