/*
 * Base row for a Lister: a link back to its lister plus an overridable Set hook that refreshes the
 * row.
 */
using UnityEngine;

public class Listing : MonoBehaviour
{
    public Lister lister;
    public virtual void Set()
    { 
    }
}
