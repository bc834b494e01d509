/*
 * On start, applies the enabled position, rotation and scale overrides unless MainMenu.tablet is
 * true. Each flag works independently, and rotation and scale are set in local space.
 */
using UnityEngine;

[System.Serializable]
public class ResponsiveTransform : MonoBehaviour {

    public bool responsivePosition;
    public bool localPosition;
    public Vector3 responsivePositionVector = Vector3.zero;
    public bool responsiveRotation;
    public Vector3 responsiveRotationVector = new Vector3(0, 0, 0);
    public bool responsiveScale;
    public Vector3 responsiveScaleVector = new Vector3(1, 1, 1);

    void Start()
    {
        if (responsivePosition && !MainMenu.tablet)
            if (localPosition)
                transform.localPosition = responsivePositionVector;
            else
                transform.position = responsivePositionVector;
        if (responsiveRotation && !MainMenu.tablet)
            transform.localEulerAngles = responsiveRotationVector;
        if (responsiveScale && !MainMenu.tablet)
            transform.localScale = responsiveScaleVector;
    }
}
