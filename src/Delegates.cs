/// <summary>
/// Delegate types for callbacks that take nothing, or bool, int and string combinations.
/// </summary>
delegate void DelegateB(bool b);
delegate void DelegateI(int i);
delegate void DelegateIS(int i, string s);
delegate void DelegateSB(string s, bool b);
delegate void DelegateSS(string s1, string s2);
delegate void DelegateS(string s);
delegate void DelegateV();
