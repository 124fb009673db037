/*
 * Holds one user's id, name, profile picture and score as public fields.
 */
using UnityEngine;

public class FbUser
{
    public string id;
    public string name;
    public Texture2D texture;
    public int score;	
}
