/*
 * Property attribute storing a tags container name in a readonly field.
 */
using UnityEngine;

public class SelectiveStringAttribute : PropertyAttribute
{
	public readonly string ValidTagsContainerName;
	
	public SelectiveStringAttribute(string tagsContainerName)
	{
		this.ValidTagsContainerName = tagsContainerName;
	}
}
