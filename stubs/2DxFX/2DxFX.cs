// Stand-in for two effect components of the 2DxFX sprite effect pack; the scripts use them as types only.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour { }

public class _2dxFX_Sepia : MonoBehaviour { }
