namespace NorraTro.Peace.Code
{
    public partial class Actions
    {
        // SAction as the pages also call it: with fewer values, or naming them (screen:, type:, value:, subType:, text1: ...,
        // and the names some pages give them: subType1:, action:, actionSubType:, item:, value1:, value2:, checkInLog:, extraValue:).
        // The values go to the same Action record, in the same places.
        public static void SAction(Defaults.Screen screen, Defaults.ActionType type, object typeValue = null, Defaults.ActionSubType? subType = null,
            object text1 = null, object text2 = null, object text3 = null, object text4 = null, object text5 = null,
            object value = null, object extraValue = null, Defaults.ActionSubType? subType1 = null, Defaults.ActionSubType? action = null,
            Defaults.ActionSubType? actionSubType = null, object item = null, object value1 = null, object value2 = null, object checkInLog = null, object DisplayAlert = null)
        {
            SAction(screen, type, (typeValue ?? value)?.ToString(), subType ?? subType1 ?? action ?? actionSubType,
                (text1 ?? item)?.ToString(), (text2 ?? (typeValue != null ? value : null) ?? value1)?.ToString(), (text3 ?? value2)?.ToString(),
                (text4 ?? checkInLog)?.ToString(), (text5 ?? extraValue ?? DisplayAlert)?.ToString());
        }

        // ... and with the values of a file operation (existValue:, oldValue:, newValue:, preValue:, value:, exception:, extraValue:).
        public static void SAction(Defaults.Screen uScreen, Defaults.ActionType uType, string uTypeVal, Defaults.ActionSubType? uSubType,
            object existValue = null, object oldValue = null, object newValue = null, object preValue = null, object value = null, object exception = null, object extraValue = null)
        {
            SAction(uScreen, uType, uTypeVal, uSubType, existValue?.ToString(), oldValue?.ToString(), newValue?.ToString(), preValue?.ToString(),
                value?.ToString(), exception?.ToString(), extraValue?.ToString());
        }

        // How many actions wait to be stored (kept in memory while the user database is not open).
        public static string GetNumberLastAction()
        {
            return Action_list.Count.ToString();
        }
    }
}
