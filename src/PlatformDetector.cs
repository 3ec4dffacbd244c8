/*
 * Static helpers that classify Application.platform: isIOS matches only the iPhone player, and
 * isMobile matches Android or iPhone, so the editor returns false for both.
 */
using UnityEngine;


public class PlatformDetector{

	public PlatformDetector(){}

		
		public static bool isIOS(){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				return(true);
			}
			return(false);
		}

		public static bool isMobile(){

			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				return(true);
			}else{
				return(false);
			}

		}


}
