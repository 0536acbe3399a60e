using System.Collections.Generic;
using UnityEngine;

// One playable character: its state objects (one per Impact, in its order), bone, animators and armour.
public class Character : MonoBehaviour
{
    public List<GameObject> states;
    public Transform bone;
    public Animator animator;
    public Armour armour;
    public Animator expressions;
}
