/*
 * Builds a random rank title, an adjective plus a noun ending in "!", from three word lists.
 * GenerateRank takes the adjective from the bad list when the score is above 50 and from the good
 * list otherwise. The noun is picked by level, not at random, and both words are capitalised with
 * FirstCharToUpper. The lists are public fields, so values set on the component replace these
 * defaults, and the order of the tail list is the order ranks progress through as level rises.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The class keeps no state besides the three lists, and GenerateRank reads them on every call, so
/// list edits apply to the next rank generated.
/// </summary>
public class RankDatabase : MonoBehaviour 
{
	
	
	// Threat Level Settings
	public List<string> PredatorRankGoodTitle = new List<string>
		{"adaptable",
		"adventurous",
		"affable",
		"affectionate",
		"agreeable",
		"ambitious",
		"amiable",
		"amicable",
		"amusing",
		"brave",
		"bright",
		"calm",
		"careful",
		"charming",
		"communicative",
		"compassionate",
		"conscientious",
		"considerate",
		"convivial",
		"courageous",
		"courteous",
		"creative",
		"decisive",
		"determined",
		"diligent",
		"diplomatic",
		"discreet",
		"easygoing",
		"emotional",
		"energetic",
		"enthusiastic",
		"exuberant",
		"faithful",
		"fearless",
		"forceful",
		"frank",
		"friendly",
		"funny",
		"generous",
		"gentle",
		"good",
		"gregarious",
		"helpful",
		"honest",
		"humorous",
		"imaginative",
		"impartial",
		"independent",
		"intellectual",
		"intelligent",
		"intuitive",
		"inventive",
		"kind",
		"loving",
		"loyal",
		"modest",
		"neat",
		"nice",
		"optimistic",
		"passionate",
		"patient",
		"persistent",
		"pioneering",
		"philosophical",
		"placid",
		"plucky",
		"polite",
		"powerful",
		"practical",
		"quiet",
		"rational",
		"reliable",
		"reserved",
		"resourceful",
		"romantic",
		"confident",
		"disciplined",
		"sensible",
		"sensitive",
		"sincere",
		"sociable",
		"straightforward",
		"sympathetic",
		"thoughtful",
		"tidy",
		"tough",
		"unassuming",
		"understanding",
		"versatile",
		"warmhearted",
		"willing",
		"witty"};

	/// <summary>
	/// Adjectives here are drawn for scores above 50. Random.Range(0, Count) has an exclusive
	/// integer upper bound, so every index from 0 to Count-1 can come up, and the list needs at
	/// least one entry.
	/// </summary>
	public List<string> PredatorRankBadTitle = new List<string>
		{
		"worthless",
		"fine",
		"sneaky",
		"shy",
		"curious",
		"aggressive",
		"aloof",
		"arrogant",
		"belligerent",
		"bitchy",
		"boastful",
		"boring",
		"bossy",
		"callous",
		"cantankerous",
		"careless",
		"changeable",
		"clinging",
		"compulsive",
		"conservative",
		"cowardly",
		"cruel",
		"cunning",
		"cynical",
		"deceitful",
		"detached",
		"dishonest",
		"dogmatic",
		"domineering",
		"finicky",
		"flirtatious",
		"foolish",
		"foolhardy",
		"fussy",
		"greedy",
		"grumpy",
		"gullible",
		"harsh",
		"impatient",
		"impolite",
		"impulsive",
		"inconsiderate",
		"inconsistent",
		"indecisive",
		"indiscreet",
		"inflexible",
		"interfering",
		"intolerant",
		"irresponsible",
		"jealous",
		"lazy",
		"Machiavellian",
		"materialistic",
		"mean",
		"miserly",
		"moody",
		"nasty",
		"naughty",
		"nervous",
		"obsessive",
		"obstinate",
		"overcritical",
		"overemotional",
		"parsimonious",
		"patronizing",
		"perverse",
		"pessimistic",
		"pompous",
		"possessive",
		"pusillanimous",
		"quarrelsome",
		"tempered",
		"resentful",
		"rude",
		"ruthless",
		"sarcastic",
		"secretive",
		"selfish",
		"indulgent",
		"silly",
		"stingy",
		"stubborn",
		"stupid",
		"superficial",
		"tactless",
		"timid",
		"touchy",
		"thoughtless",
		"truculent",
		"unkind",
		"unpredictable",
		"unreliable",
		"untidy",
		"untrustworthy",
		"vague",
		"vain",
		"vengeful"};

    //FullList
	public List<string> PredatorRankTail = new List<string>
		{"organism",
		"insect",
		"fish",
		"bird",
		"pet",
		"arthropod",
		"thing",
		"critter",
		"varmint",
		"creature",
		"reptile",
		"being",
		"primate",
		"mammal",
		"housepet",
		"vertebrate",
		"invertebrate",
		"quadruped",
		"biped",
		"herbivore",
		"insectivore",
		"carnivore",
		"glutton",
		"scavenger",
		"omnivore",
		"savage",
		"fauna",
		"human",
		"mollusk",
		"arachnid",
		"crustacean",
		"amphibian",
		"brute",
		"devil",
		"gargoyle",
		"ogre",
		"monster",
		"beast",
        "predator"};

    // Use this for initialization
	void Start () 
	{
		
		
		
		
	}
	
	//Coder's note: Capitalize a first letter to suit a sentence form
	public static string FirstCharToUpper(string input)
	{
		// Only the first character is uppercased and the rest is left as is, so "bird" becomes
		// "Bird" and "Machiavellian" is unchanged. The input needs at least one character, since
		// input[0] is read.
		return input[0].ToString().ToUpper() + input.Substring(1);
	}
	
	
	/// <summary>
	/// The result depends on both arguments. For example, score 72 with level 3 takes a bad
	/// adjective and tail index 3, "bird", giving something like "Cruel Bird!".
	/// </summary>
	public string GenerateRank(float score, int level)
	{
		// A score of exactly 50 still counts as good, because the test is strictly greater than.
		// Level is clamped to the tail list's range, 0 to 38 for its 39 entries, so level -2 gives
		// "Organism" and level 60 gives "Predator".
		string predatorRank = string.Empty;
		
		//Select Type Of Rank Title by players score
		if(score > 50f)
			predatorRank = FirstCharToUpper(PredatorRankBadTitle[Random.Range(0, PredatorRankBadTitle.Count)]);
		else
			predatorRank = FirstCharToUpper(PredatorRankGoodTitle[Random.Range(0, PredatorRankGoodTitle.Count)]);
		
		//Select Tail depends how far the player survived
		predatorRank += " " + FirstCharToUpper(PredatorRankTail[Mathf.Clamp(level, 0, PredatorRankTail.Count-1)]) +"!";
		
		// With score 50 and level 100 this returns a good adjective plus the clamped last noun,
		// e.g. "Calm Predator!".
		return predatorRank;
	}
	
}
