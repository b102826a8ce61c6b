/*
 * Holds one private key string and one value string, with no constructor or accessors.
 */
using UnityEngine;

public class KVPair
{
	string key;
	string value;
}
