/*
 * Upper bounds for BGM, jingle and sound-effect ID counts.
 */
using UnityEngine;

public class SoundIdMax {
    public const int  BGM_NUM_MAX  = 7;
    public const int  JINGLE_NUM_MAX = 6;
    public const int  SE_NUM_MAX   = 49;
}
