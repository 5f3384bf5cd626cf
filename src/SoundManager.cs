/*
 * Defines sound groups for effects, music and voice, and two sound key kinds, key and tag.
 */
using UnityEngine;


public enum SoundGroup
{
	Sfx,
	Music,
	Voice
}

public enum SoundKeyType
{
	key,
	tag
}
