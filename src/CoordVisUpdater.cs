/*
 * Shows the object's world x and z as "(x, z)" on its required TextMesh and refreshes the text
 * every frame.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class CoordVisUpdater : MonoBehaviour
{
    private TextMesh textMesh;
    private const string formatString = "({0}, {1})";

    private void Start()
    {
        textMesh = GetComponent<TextMesh>();
    }

    private void Update()
    {
        textMesh.text = string.Format(formatString, transform.position.x, transform.position.z);
    }
}
