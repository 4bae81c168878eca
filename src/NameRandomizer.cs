/*
 * Singleton that returns a name picked at random from a fixed list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameRandomizer : MSingleton<NameRandomizer> {

	readonly List<string> names = new List<string>{
		"Mark99",
		"Yanek",
		"Loxy",
		"Monika",
		"Basia",
		"Tomek",
		"Romek",
		"Kirilll",
		"Yan",
		"Nico",
		"Nae",
		"Omran",
		"Martin",
		"Gawain",
		"Eser",
		"Manuel",
		"Dalit",
		"Lyov",
		"Jasmine",
		"Shea",
		"Gabriell",
		"Shyam",
		"Desiree",
		"Bambang",
		"Alfbern",
		"Nalini",
		"Eveline",
		"Alexandr",
		"Melanthios",
		"Berinhard",
		"Marjaana",
		"Jasa",
		"Elias",
		"Daniela",
		"Gene",
		"Rodion",
		"Lucia",
		"Harun",
		"Zorka",
		"Natia",
		"Sophie",
		"Rohit",
		"Caris",
		"Matt",
		"Jezza",
		"Willie",
		"Zachery",
		"Glenda",
		"Deon"
		
	};
	
	public string GetRandomName(){
		// The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
		// Count - 1 and the list must not be empty.
		return names[Random.Range(0, names.Count)];
	}
}
