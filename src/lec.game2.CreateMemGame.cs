/*
 * Declares a Unity component whose public Main method has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
public class CreateMemGame : MonoBehaviour {
 
public void Main(){

}}
