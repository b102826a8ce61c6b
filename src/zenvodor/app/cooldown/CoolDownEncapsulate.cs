/*
 * Turns an ID into a CooldownSort by subtracting 201, so ID 201 maps to 0 and ID 205 maps to 4.
 */
namespace zenvodor.app.cooldown {
    public class CoolDownEncapsulate {
        public static CooldownSort CDS_ID_TO_CDS_INDEX(int ID){
            return (CooldownSort)(ID - 201);
        }
	}
}
