/*
 * Reparents the camera under a new FollowCamera object. Each frame that parent eases toward the
 * midpoint of the two players and pulls back along z as they spread apart. The camera's own local
 * position carries a shake offset that shrinks until the shake runs out. The shake value is
 * static, so any script can start a shake through Shake.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    GameObject _parent;
    Camera _camera;
    UnityEngine.PostProcessing.PostProcessingBehaviour _postProcessing;
    GameObject[] _players;
    Vector3 _targetCamPos;
    static float shake = 0;
    public float ZoomFactor = 1f;
    public float MinDistance = 10f;
    public float MaxDistance = 25f;
    public float YOffset = 3f;
    public float Damping = 1f;
    public float shakeAmount = 0.7f;
    float _decreaseFactor = 1.0f;

    // Use this for initialization
    void Start()
    {
        // The parent carries the follow movement, so the shake can be applied to the camera's
        // local position separately.
        _parent = new GameObject();
        _parent.name = "FollowCamera";
        this.transform.parent = _parent.transform;
        this.transform.localPosition = Vector3.zero;

        _camera = this.GetComponent<Camera>();

        _players = GameObject.FindGameObjectsWithTag("Player");

        _postProcessing = this.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
    }

    /// <summary>
    /// All FollowCamera instances share this one value.
    /// </summary>
    public static void Shake(float shake = 0.25f)
    {
        FollowCamera.shake = shake;
    }

    void Update()
    {
        var a = _players[0].transform.position;
        var b = _players[1].transform.position;
        var midpoint = (a + b) / 2;
        var distance = Vector3.Distance(a, b);

        _targetCamPos = midpoint;
        // Example: with MinDistance 10 and ZoomFactor 1, players 8 apart give z = -18. The
        // pull-back is capped at MaxDistance, so z never goes below -35 with the defaults.
        _targetCamPos.z = -MinDistance - Mathf.Min(distance * ZoomFactor, MaxDistance);

        // The parent is lowered by YOffset*0.005 before easing and raised by YOffset*0.01 after.
        // With YOffset 3 it ends each frame 0.03 above the eased point.
        var toLerp = _parent.transform.position + new Vector3(0, -YOffset * 0.005f, 0);

        // Damping 1 at 60 fps closes about 1/60 of the gap each frame.
        toLerp = Vector3.Lerp(toLerp, _targetCamPos, Damping * Time.deltaTime);

        _parent.transform.position = toLerp + new Vector3(0, YOffset * 0.01f, 0);

        if (Input.GetKeyDown(KeyCode.T))
        {
            shake = 0.25f;
        }

        if (shake > 0)
        {
            // The amplitude shrinks as shake falls by one per second, so the default 0.25 lasts
            // about a quarter of a second.
            transform.localPosition = Random.insideUnitSphere * shakeAmount * shake;
            shake -= Time.deltaTime * _decreaseFactor;
        }
        else
        {
            shake = 0f;
        }
    }
}
