/// <summary>
/// Signature with six arguments passed by value and a seventh passed by reference.
/// </summary>
internal delegate TResult ReplaceValueByIndexDelegate<T1, T2, T3, T4, T5, T6, T7, TResult>
   (T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, ref T7 arg7);
