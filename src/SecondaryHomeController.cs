/*
 * Subscreen type that adds no members of its own.
 */
using Library;

public class SecondaryHomeController : MySubscreen<SecondaryHomeController>
{
}
