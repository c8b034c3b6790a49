/*
 * Clicking this object opens planet selection through HomeController.
 */
using UnityEngine;

[RequireComponent(typeof(UIButtonMessage))]
public class GotoPlanets : MonoBehaviour
{
    void OnClick()
    {
        HomeController.GotoPlanetSelect();
    }
}
