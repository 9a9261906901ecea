/*
 * Declares an empty MonoBehaviour component that has no fields or behaviour.
 */
using LanleVik;
using UnityEngine;
using UnityEngine.UI;

namespace LanleVik.UI
{
    public class CCInputCorrection:MonoBehaviour
    {
    }

}
