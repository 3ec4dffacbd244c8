/*
 * Floats a UI image to anchored position (-10, 100) while fading it out, then destroys its own
 * object when the tween ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SnoreEffect : MonoBehaviour {

    RectTransform tr;
    Image image;
   

    /// <summary>
    /// Duration in seconds of both the move and the fade.
    /// </summary>
    public float speed = 2.0f;

    // Use this for initialization
    void Start () {
        tr = GetComponent<RectTransform>();
        image = tr.GetComponent<Image>();
        if(image == null)
        {
            Debug.Log("Image is NULL");
        }
        TweenSnore();
    }

    void TweenSnore()
    {
        Sequence SnoreTween = DOTween.Sequence();
        SnoreTween.Append(tr.DOAnchorPos(new Vector2(-10, 100), speed, false));
        SnoreTween.Join(image.DOFade(0, speed));

        SnoreTween.SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
                Destroy(this.gameObject);
            });
    }
    void hq()
    {
        Destroy(this.gameObject);
    }
}
