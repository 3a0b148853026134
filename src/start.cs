/*
 * MonoBehaviour whose Start and Update callbacks are empty, so it does nothing.
 */
using UnityEngine;

public class start : MonoBehaviour
{
    void Start(){
         
    }

     
    void Update(){
        
    }
}
