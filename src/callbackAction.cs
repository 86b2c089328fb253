/// <summary>
/// T1 fills three slots, s1, s2 and s3; there is no T2.
/// </summary>
public delegate void callbackAction<T1, T3, T4>(T1 s1,T1 s2,T3 b, T4 i,T1 s3);
