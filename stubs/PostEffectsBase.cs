// Stand-in for Unity's image effect base (PostEffectsBase): an empty type.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour { }
