/// <summary>
/// Forwards a draw-house request to CUserInterface as the command string "DrawHouse".
/// </summary>
public class MobileToUnity {

    public static void DrawHouse() {
        CUserInterface.userInterface.fnCommonFromIOS ("DrawHouse");
    }
}
