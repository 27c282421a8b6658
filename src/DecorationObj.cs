/*
 * Represents a single pooled decoration. Create stores its info and then lays out the anchor child
 * with a random rotation and scale, pushed away from the road in proportion to the scale and
 * offset against the road's current direction. It then either starts a looping Spine animation
 * named after the playing song's road or shows a random sprite.
 */
using UnityEngine;
using Spine.Unity;
using Evvezo.Utils;

public class DecorationObj : MonoBehaviour
{
    public Collider2D decoBox;
    public GameObject decoAnchor;
    [Header("DecoAnim")]
    public GameObject decorationAnim;
    [SerializeField] private SkeletonAnimation skeletonAnimation;
    [Header("SpriteAnim")]
    public SpriteRenderer decorationSprite;
    public Sprite[] decoSpriteHolder;
    private const float MIN_SCALE_DECOR = 0.5f;
    private const float MAX_SCALE_DECOR = 1.0f;

    private const float MIN_DISTANCE_DECOR = 5.0f;

    DecorationInfo _data;

    public bool Is(DecorationInfo data)
    {
        return _data == data;
    }

    public bool Is(Vector3 roadPointPosition)
    {
        Vector3 objPos = this.transform.position;

        return objPos.x == roadPointPosition.x && this.transform.position.y == roadPointPosition.y;
    }

    public bool IsInPlayerSight(Vector3 playerPos, float sight)
    {
        
        // Measures from the anchor rather than the root, since SetDecoration moves the anchor away
        // from the road point.
        return Vector3.Distance(decoAnchor.transform.position, playerPos) <= sight;
    }

    public bool IsContactWithOther()
    {
        if (decoBox == null)
        {
            return false;
        }

        return decoBox.GetContacts(new Collider2D[1]) > 0;
    }

    public bool IsContactWith(DecorationObj obj)
    {
        return decoBox.IsTouching(obj.decoBox);
    }

    public void Create(DecorationInfo data)
    {
        _data = data;

        SetUpDecorations();
    }

    private void SetUpDecorations()
    {  
        // Hiding the anchor first means a null DecorationInfo, which SetDecoration skips, leaves
        // the decoration invisible.
        ResetDecorations();
        SetDecoration(decoAnchor, _data);

        
        if (decorationAnim)
        {
            int idSongPlaying = Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song;
            int roadID = Singleton<ConfigManager>.Instance.configSongData.GetSongDataById(idSongPlaying).roadID;

            if (decorationAnim.activeInHierarchy)
                StartAnim(roadID + 1);
        }
        else
        {
            if (decoSpriteHolder.Length > 0)
            {
                decorationSprite.sprite = decoSpriteHolder[Random.Range(0, decoSpriteHolder.Length)];
            }
        }

    }
    
    private void ResetDecorations()
    {
        decoAnchor.SetActive(false);
    }

    /**
     * Using to create deco next, last(in loop) and first(in start loop)
     */
    public void SetDecoration(GameObject decoObj, DecorationInfo deInfo)
    {
        if (deInfo == null)
        {
            return;
        }

        decoObj.SetActive(true);
        decoObj.transform.localPosition = deInfo.position;

        // Rotate adds to the current rotation, so a reused object turns on from its last angle;
        // the integer range gives 0 to 359 degrees.
        decoObj.transform.Rotate(0, 0, Random.Range(0, 360));

        //Random scale for deco
        float scaleRandom = Random.Range(MIN_SCALE_DECOR, MAX_SCALE_DECOR);

        //Multiply 5 to separate distance between deco and road
        float addToDistance = scaleRandom * MIN_DISTANCE_DECOR;

        // Worked example: position (1, 0) and scale 0.8 give addToDistance 4, so the anchor sits
        // at (4, 0) with scale 0.8; a DOWN direction then adds 2.8 on y, giving (4, 2.8).
        decoObj.transform.localPosition *= addToDistance;

        //Set scale each deco
        decoObj.transform.localScale = Vector3.one * scaleRandom;


        // Each branch shifts by 0.7 times addToDistance against the current direction: DOWN moves
        // up, UP moves down, LEFT moves right and any other direction moves left.
        if (deInfo.currentDirection == DIRECTION.DOWN)
        {
            decoObj.transform.localPosition += new Vector3(0, addToDistance * 0.7f, 0);
        }
        else if (deInfo.currentDirection == DIRECTION.UP)
        {
            if (deInfo.lastDirection == DIRECTION.UP)
            {
                decoObj.transform.localPosition -= new Vector3(0, addToDistance * 0.7f, 0);
            }
            else
            {
                decoObj.transform.localPosition -= new Vector3(0, addToDistance * 0.7f, 0);
            }
        }
        else if (deInfo.currentDirection == DIRECTION.LEFT)
        {
            decoObj.transform.localPosition += new Vector3(addToDistance * 0.7f, 0, 0);
        }
        else
        {
            decoObj.transform.localPosition -= new Vector3(addToDistance * 0.7f, 0, 0);
        }
    }

    public void StartAnim(int indexAnim = 1)
    {
        // Integer Random.Range excludes the max, so the variant is 1 or 2; index 3 yields
        // road_3(d2)1 or road_3(d2)2, looped on track 0.
        var indexAnimRandom = Random.Range(1, 3);
        string nameAnim = string.Format("road_{0}(d2){1}", indexAnim, indexAnimRandom);
        skeletonAnimation.state.SetAnimation(0, nameAnim, true);
    }

}
