/// <summary>
/// T1 fills three slots, s1, s2 and s3.
/// </summary>
public delegate void callbackAction<T1, T2, T3>(T1 s1,T1 s2,T2 b, T3 i,T1 s3);
