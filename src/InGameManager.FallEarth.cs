/*
 * Lifts every gem in the grid one row and spawns a new random-coloured row entering at row 0,
 * unless some column's last row is occupied, which triggers the failure animation instead.
 */
using System;
using UnityEngine;

public partial class InGameManager : MonoBehaviour {

	// funkcija za generisanje novih loptica i pozicioniranje na poziciji iznad gornijeg reda
	void FallEarth() {
		// Checked before anything moves, so on failure no gem is retargeted.
		for(int jj = 0; jj < brojKolona; jj++) {
			if (glavnaMatrica[jj,brojVrsta-1]!= null) {
				AnimiranjeKrajaFail();
				return;
			}
		}
		for (int ii= 0; ii < brojVrsta; ii++) {
			for(int jj= 0; jj< brojKolona; jj++) {
				if (glavnaMatrica[jj,ii]!= null	) {
					GemScript script = glavnaMatrica[jj,ii];
					// Only targets and paths change here; glavnaMatrica is not reindexed in this
					// method.
					script.targetPolozajUmatrici = new Vector2(jj,ii+1);
					script.Path = new Vector2[1];
					script.krecemSe = true;
					script.smerKretanja.y = 1f;
					script.Path [0] = new Vector2 (jj,ii + 1);
				}
			}
		} 
		// tacke sa kojih pocinju loptice da padaju
		for(int ii = 0; ii < brojKolona; ii++) {
			// Each new gem starts at row -1 and takes a one-step path to row 0.
			GemScript script = ((GameObject) Instantiate(lopticaObjekat,
			                                              new Vector3(ii,-1,0),Quaternion.identity)).GetComponent<GemScript>();
			script.transform.parent = lopticeHolder;
			script.transform.name = ("Loptica(Clone)");
			script.polozajUmatrici = new Vector2(ii,-1);
			script.targetPolozajUmatrici = new Vector2(ii,0);
			script.krecemSe = true;
			script.Path = new Vector2[1];
              	script.Path [0] = new Vector2 (ii,0);
			script.brzinaKretanja = brzinaPada;
			script.smerKretanja = Vector2.zero;
			script.ReSetPosAndScale(0f);
			script.smerKretanja.y = 1f;
			// The integer Random.Range excludes its upper bound, so only indexes 0 to
			// brojRazlBoja-1 are picked.
			script.OfarbajSe((int) brojassembly[UnityEngine.Random.Range(0,brojRazlBoja)],0);
		}
		checkForMoves = true;
		proveriLance = true;
		potezDozvoljen = false;
		readyToFall = true;
	}
}
