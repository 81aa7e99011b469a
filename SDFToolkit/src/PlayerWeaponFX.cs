/*
 * Produces the sound and visual feedback of the player's guns: three audio channels, a muzzle
 * flash that follows the fire point, a muzzle light that decays every frame, pooled bullets
 * spawned at a Spine bone, and pooled tracer lines. A weapon-switch event picks the current flash,
 * light and clips, and later fire calls reuse those picks. Update hides the flash after its short
 * show time and lowers the light toward zero. Pools and the bone lookup are built in OnEnable, so
 * fire calls rely on the component having been enabled.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Pool;
using Object = UnityEngine.Object;

public class PlayerWeaponFX : MonoBehaviour
{
    /// <summary>
    /// Bit values 1, 2 and 4 let actions be combined; Stop tests them bit by bit.
    /// </summary>
    [Flags]
    public enum WeaponAction
    {
        Reload = (1 << 0),
        Shoot = (1 << 1),
        PullBolt = (1 << 2)
    }


    [SerializeField] private Player player;

    [SerializeField] private Spine.Unity.SkeletonMecanim combatSM;
    [SerializeField] private Bullet stgBulletPrefab;
    [SerializeField] private Bullet sgBulletPrefab;
    [SerializeField] private Bullet pistolBulletPrefab;
    [SerializeField] private BulletTracer bulletTracerPrefab;
    [SerializeField] private BulletTracer lfgTracerPrefab;

    [SerializeField] private GameObject pistolMuzzle;
    [SerializeField] private GameObject stgMuzzle;
    [SerializeField] private GameObject sgMuzzle;
    [SerializeField] private GameObject mgMuzzle;

    [SerializeField] private AudioSource shootSource;
    [SerializeField] private AudioSource reloadSource;
    [SerializeField] private AudioSource pullBoltSource;

    private GameObject currentMuzzle;
    private GunSO currentGun;
    private readonly string bulletFallBoneName = "gun2";
    private Bone bulletFallBone;


    [SerializeField] private float tracerDuration = 0.02f;
    [SerializeField] private float muzzleShowDuration = 0.02f;
    
    /// <summary>
    /// -1 means no hide is pending.
    /// </summary>
    private float nextEndMuzzleTime = -1f;

    private ObjectPool<BulletTracer> tracerPool;
    private ObjectPool<BulletTracer> lfgTracerPool;

    private ObjectPool<Bullet> stgPool;
    private ObjectPool<Bullet> sgPool;
    private ObjectPool<Bullet> pistolPool;

    private float muzzleLightIntensity = 0;

    [SerializeField] private Light muzzleLight;
    [SerializeField] private Light lfgMuzzleLight;
    private Light currentMuzzleLight;

    #region APIs
    
    // Reload, Shoot, PullBolt Action 재생
    public void Play(WeaponAction action)
    {
        // Matches the whole value rather than single bits. Shoot uses PlayOneShot, so rapid shots
        // overlap instead of cutting each other off.
        switch (action)
        {
            case WeaponAction.Reload:
                reloadSource.Play();
                break;
            case WeaponAction.Shoot:
                shootSource.PlayOneShot(shootSource.clip);
                break;
            case WeaponAction.PullBolt:
            case WeaponAction.Reload | WeaponAction.Shoot:
                pullBoltSource.Play();
                break;
        }
    }
    
    public void Stop(WeaponAction action)
    {
        // or 연산 후 한 번에 멈추는 것도 방법
        if((action & WeaponAction.PullBolt) != 0)
        {
            pullBoltSource.Stop();
        }

        if ((action & WeaponAction.Reload) != 0)
        {
            reloadSource.Stop();
        }
        
        if((action & WeaponAction.Shoot) != 0)
        {
            shootSource.Stop();
        }
    }
    
    #endregion
    
    private void OnEnable()
    {
        // Looked up once per enable; it later gives each bullet's world spawn point and rotation.
        bulletFallBone = combatSM.Skeleton.FindBone(bulletFallBoneName);
        
        // Factories run lazily on Get, by which time the pool field is assigned, so each new
        // bullet receives its own pool. An object released while 20 are already idle is destroyed
        // rather than kept.
        stgPool = new ObjectPool<Bullet>(() =>
        {
            var bullet = Instantiate(stgBulletPrefab);
            bullet.OnCreate(stgPool);
            return bullet;
        }, OnGet, OnRelease, OnDestroy, defaultCapacity:10, maxSize:20);

        sgPool = new ObjectPool<Bullet>(() =>
        {
            var bullet = Instantiate(sgBulletPrefab);
            bullet.OnCreate(sgPool);
            return bullet;
        }, OnGet, OnRelease, OnDestroy, defaultCapacity:6, maxSize:10);

        pistolPool = new ObjectPool<Bullet>(() =>
        {
            var bullet = Instantiate(pistolBulletPrefab);
            bullet.OnCreate(pistolPool);
            // Positional arguments: collectionCheck true, default capacity 10, max size 20.
            return bullet;
        }, OnGet, OnRelease, OnDestroy, true, 10, 20);

        tracerPool = new ObjectPool<BulletTracer>( () =>
        {
            var tracer = Instantiate(bulletTracerPrefab);
            tracer.OnCreate(tracerPool);
            return tracer;
        }, tracer =>
        {
            tracer.gameObject.SetActive(true);
        }, tracer =>
        {
            tracer.gameObject.SetActive(false);
        }, tracer =>
        {
            Destroy(tracer.gameObject);
        }, true, 5, 8);

        // Same shape as the tracer pool above, but with collectionCheck false, so a double release
        // is not checked.
        lfgTracerPool = new ObjectPool<BulletTracer>( () =>
        {
            var tracer = Instantiate(lfgTracerPrefab);
            tracer.OnCreate(lfgTracerPool);
            return tracer;
        }, tracer =>
        {
            tracer.gameObject.SetActive(true);
        }, tracer =>
        {
            tracer.gameObject.SetActive(false);
        }, tracer =>
        {
            Destroy(tracer.gameObject);
        }, collectionCheck: false, 5, 8);
        // Local functions can be used above their declaration; this OnDestroy is local, not the
        // MonoBehaviour message.
        void OnGet(Bullet bullet) { bullet.gameObject.SetActive(true); }
        void OnRelease(Bullet bullet) { bullet.gameObject.SetActive(false); }
        void OnDestroy(Bullet bullet) { Destroy(bullet.gameObject); }

        Events.onPlayerSwitchWeapon += OnSwitchWeapon;
    }

    private void OnDisable()
    {
        Events.onPlayerSwitchWeapon -= OnSwitchWeapon;
    }
    
    private void OnSwitchWeapon(WeaponHandler handler, bool equipImmdiately)
    {
        // Order matters. The old flash is hidden and its light zeroed before the references
        // change, and the clips below read currentGun, which RegisterMuzzleAndLight has just set.
        ResetCurrentFx();
        RegisterMuzzleAndLight(handler.so);
        
        // Cuts the old gun's reload and bolt sounds; the shoot source is left playing.
        Stop(WeaponAction.Reload | WeaponAction.PullBolt);

        // SFX 교체
        reloadSource.clip = currentGun.reloadClip;
        shootSource.clip = currentGun.shootClip;
        pullBoltSource.clip = currentGun.pullBoltClip;
    }

    private void Update()
    {
        if (currentMuzzle != null)
        {
            // The -1 reset keeps the hide from repeating on every later frame.
            if (nextEndMuzzleTime != -1 && nextEndMuzzleTime < Time.time)
            {
                nextEndMuzzleTime = -1;
                currentMuzzle.gameObject.SetActive(false);
            }

            (Vector2, float) firePosAndAngle = player.GetFirePosAndAngle();
            // The flash follows the fire point and angle every frame, even while hidden.
            Vector2 firePos = firePosAndAngle.Item1;
            float angle = firePosAndAngle.Item2;
            currentMuzzle.transform.position = firePos;
            currentMuzzle.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        
        if (currentGun != null)
        {
            // Decay rate is 20 for normal guns and 8 for LFG. At 60 fps that gives a factor of
            // about 0.33 or 0.13, so 1.5 drops to about 1.0 and 6 to about 5.2 in one frame.
            // Mathf.Lerp clamps the factor, so a frame longer than 0.05 s zeroes a normal gun's
            // light.
            var t = currentGun.gunType != GunSO.GunType.LFG ? 20 : 8f;
            muzzleLightIntensity = Mathf.Lerp(muzzleLightIntensity, 0, Time.deltaTime * t);
            currentMuzzleLight.intensity = muzzleLightIntensity;
        }
    }
    
    private void ResetCurrentFx()
    {
        if (currentMuzzle != null)
        {
            currentMuzzle.gameObject.SetActive(false);
        }

        if (currentMuzzleLight != null)
        {
            currentMuzzleLight.intensity = 0;
        }
    }
    
    // 갖고 있는 무기 GFX 갱신
    private void RegisterMuzzleAndLight(GunSO gun)
    {
        // LFG gets no flash object, so Update and FireTracerAndMuzzle skip the flash for it, and
        // it uses its own light; several other types share the pistol flash.
        currentGun = gun;
        switch (gun.gunType)
        {
            case GunSO.GunType.Pistol:
                currentMuzzle = pistolMuzzle;
                currentMuzzleLight = muzzleLight;
                break;
            case GunSO.GunType.STG108:
                currentMuzzle = stgMuzzle;
                currentMuzzleLight = muzzleLight;
                break;
            case GunSO.GunType.MG106:
                currentMuzzle = mgMuzzle;
                currentMuzzleLight = muzzleLight;
                break;
            case GunSO.GunType.MP104:
                currentMuzzle = pistolMuzzle;
                currentMuzzleLight = muzzleLight;
                break;
            case GunSO.GunType.SG99:
                currentMuzzle = sgMuzzle;
                currentMuzzleLight = muzzleLight;
                break;
            case GunSO.GunType.Kar100k:
                currentMuzzle = pistolMuzzle;
                currentMuzzleLight = muzzleLight;
                break;
            case GunSO.GunType.LFG:
                currentMuzzle = null;
                currentMuzzleLight = lfgMuzzleLight;
                break;
        }
    }


    public void FireBullet(GunSO gun)
    {
        Bullet bullet = null;
        
        // LFG matches no branch here, so it spawns no bullet.
        if (gun.gunType == GunSO.GunType.STG108 || gun.gunType == GunSO.GunType.MG106 || gun.gunType == GunSO.GunType.Kar100k)
        {
            bullet = stgPool.Get();
        }
        else if(gun.gunType == GunSO.GunType.SG99)
        {
            bullet = sgPool.Get();
        }
        else if(gun.gunType == GunSO.GunType.MP104 || gun.gunType == GunSO.GunType.Pistol)
        {
            bullet = pistolPool.Get();
        }
        
        
        if (bullet != null)
        {
            Vector3 boneWorldPosition = bulletFallBone.GetWorldPosition(combatSM.transform);
            Quaternion boneRotation = bulletFallBone.GetQuaternion();
            bullet.Spawn(boneWorldPosition, boneRotation, player.faceDir);
        }
    }

    public void FireTracerAndMuzzle(GunSO gun, Line aimLine, bool bulletFx = true, bool tracerFx = true)
    {
        // 레이저
        if (gun.gunType == GunSO.GunType.LFG)
        {
            // LFG tracers last a fixed 0.01 s; other guns use tracerDuration.
            lfgTracerPool.Get().Init(aimLine.start, aimLine.end, 0.01f);
        }
        else
        {
            tracerPool.Get().Init(aimLine.start, aimLine.end, tracerDuration);
        }

        // Each shot pushes the hide time forward, so in sustained fire the flash stays on until
        // muzzleShowDuration after the last shot.
        nextEndMuzzleTime = Time.time + muzzleShowDuration;
        
        if(currentMuzzle != null && currentMuzzle.activeSelf == false)
        {
            currentMuzzle.gameObject.SetActive(true);
        }

        if (currentMuzzleLight != null && currentMuzzleLight.gameObject.activeSelf == false)
        {
            currentMuzzleLight.gameObject.SetActive(true);
        }

        // Starting intensity that Update then decays.
        muzzleLightIntensity = gun.gunType == GunSO.GunType.LFG ? 6f : 1.5f; 
    }
}
