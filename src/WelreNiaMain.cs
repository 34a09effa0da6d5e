/*
 * Defines two sets of fixed integer codes. One numbers each kind of script element: events,
 * constants, objects, actions, tags, the self node, variables, and math or screen queries. The
 * other selects among nine trigonometric functions. The code holds no logic or state, so the only
 * rule to keep is that each member's number stays as written.
 */
namespace WelreNia
{
    /// <summary>
    /// Every member carries an explicit value, and the values run 0 to 89 with no gaps or repeats,
    /// so moving lines around changes no number. A new kind fits the sequence at 90 without
    /// shifting any existing code.
    /// </summary>
    public enum TigerScriptObjectType
    {
        /// <summary>
        /// Event kinds hold the lowest codes, 0 through 6.
        /// </summary>
        EVENT_Animation_ID = 0,
        EVENT_Enter_Frame_ID = 1,
        EVENT_Touch_Node_ID = 2,
        EVENT_Touch_Screen_ID = 3,
        EVENT_Scene_Start_ID = 4,
        EVENT_Fullscreen_Mode_Changed_ID = 5,
        EVENT_Visible_Area_Changed_ID = 6,
        //Constants
        CONSTANT_VECTOR3_DISTANCE_ID = 7,
        CONSTANT_Get_Object_Position_ID = 8,
        CONSTANT_Get_Object_Rotation_ID = 9,
        CONSTANT_Get_Object_Scale_ID = 10,
        CONSTANT_Get_Object_Opacity_ID = 11,
        CONSTANT_String_ID = 12,
        CONSTANT_Number_ID = 13,
        CONSTANT_Get_Animation_Values_ID = 14,
        // Objects
        OBJECT_Animation_ID = 15,
        OBJECT_Node_ID = 16,
        // Actions
        ACTION_Compare_Numbers_ID = 17,
        ACTION_Set_Number_Variable_ID = 18,
        ACTION_Set_String_Variable_ID = 19,
        ACTION_Play_Animation_ID = 20,
        ACTION_Set_Animation_State_ID = 21,
        ACTION_Set_Animation_Frame_ID = 22,
        ACTION_Get_Animation_State_ID = 23,
        ACTION_Set_Animation_Progress_ID = 24,
        ACTION_Set_Node_Position_ID = 25,
        ACTION_Set_Node_Rotation_ID = 26,
        ACTION_Set_Node_Scale_ID = 27,
        ACTION_Set_Node_Opacity_ID = 28,
        ACTION_For_Loop_ID = 29,
        ACTION_Combine_In_Flow_ID = 30,
        ACTION_Load_Scene_ID = 31,
        ACTION_Duplicate_Node_ID = 32,
        ACTION_Delete_Node_ID = 33,
        ACTION_Set_Node_Active_State_ID = 34,
        ACTION_Loop_Through_Objects_With_Tags_ID = 35,
        ACTION_Object_Has_Tags_ID = 36,
        ACTION_Add_Tags_On_Object_ID = 37,
        ACTION_Remove_Tags_On_Object_ID = 38,
        ACTION_Loop_Through_Animations_With_Tags_ID = 39,
        ACTION_Animation_Has_Tags_ID = 40,
        ACTION_Add_Tags_On_Animation_ID = 41,
        ACTION_Remove_Tags_On_Animation_ID = 42,
        ACTION_Set_Narrator_Sound_State_ID = 43,
        ACTION_Set_Sounds_State_ID = 44,
        ACTION_Get_Narrator_Sound_State_ID = 45,
        ACTION_Get_Sounds_State_ID = 46,
        ACTION_Debug_Log_Object_Tags_ID = 47, //Used for debugging
        ACTION_Get_Device_Type_ID = 48,
        ACTION_Debug_Log_Number_ID = 49, //Used for debugging
        ACTION_Debug_Log_String_ID = 50,
        ACTION_Get_Fullscreen_Mode_ID = 51,
        ACTION_Set_Object_To_Default_Image_ID = 52,
        ACTION_Get_Object_Type_ID = 53,
        // Tags
        TAG_ID = 54,
        STRING_TO_TAG_ID = 55,
        //Node
        SELF_Node_ID = 56,
        // Variables
        VARIABLE_Compute_Number_Values_ID = 57,
        VARIABLE_Get_Vector_3_Values_ID = 58,
        VARIABLE_Get_Quaternion_Euler_Degrees_Values_ID = 59,
        VARIABLE_CONVERT_POSITION_COORDINATE_ID = 60,
        VARIABLE_CONVERT_ROTATION_COORDINATE_ID = 61,
        VARIABLE_CONVERT_SCALE_COORDINATE_ID = 62,
        VARIABLE_Number_ID = 63,
        VARIABLE_In_Project_Number_ID = 64,
        VARIABLE_On_Object_Number_ID = 65,
        VARIABLE_In_Scene_Number_ID = 66,
        VARIABLE_Vector_3_ID = 67,
        VARIABLE_Quaternion_From_Euler_ID = 68,
        VARIABLE_Number_To_String_ID = 69,
        STRING_TO_NUMBER_ID = 70,
        VARIABLE_Add_Strings_Values_ID = 71,
        VARIABLE_String_ID = 72,
        VARIABLE_In_Project_String_ID = 73,
        VARIABLE_On_Object_String_ID = 74,
        VARIABLE_In_Scene_String_ID = 75,
        VARIABLE_Random_Float_Number_ID = 76,
        VARIABLE_Random_Int_Number_ID = 77,
        VARIABLE_MOVE_SCENE_TRANSITION_ID = 78,
        VARIABLE_FADE_SCENE_TRANSITION_ID = 79,
        VARIABLE_PAGE_CURL_SCENE_TRANSITION_ID = 80,
        //Math
        MATH_FUNCTIONS_ID = 81,
        MODULO_MATH_ID = 82,
        ANGLE_CONVERSION_ID = 83,
        TRIGONOMETRY_ID = 84,
        /// <summary>
        /// From here to the end, codes 85 to 89 continue in sequence under the math heading, making
        /// 89 the highest value in the enum.
        /// </summary>
        VARIABLE_Rect_ID = 85,
        VARIABLE_Get_Rect_Values_ID = 86,
        Get_Visible_Screen_Rectangle_ID = 87,
        Get_Object_Values_ID = 88,
        Get_Active_Scene_Name_ID = 89,
    }
    /// <summary>
    /// Members are numbered 0 to 8 in turn with no gaps, so casting any int in that range yields a
    /// named member.
    /// </summary>
    public enum TrigonometryMode
    {
        Sin = 0,
        Cos = 1,
        Tan = 2,
        CoTan = 3,
        ASin = 4,
        ACos = 5,
        ATan = 6,
        /// <summary>
        /// Sec and CoSec take the last two codes, 7 and 8, after the three inverse functions at 4
        /// to 6.
        /// </summary>
        Sec = 7,
        CoSec = 8
    }
}
