/*
 * Keeps a float as four XOR-masked copies of its value times 1000 and checks that the copies agree
 * on every read. Set refreshes the key from SecurityNumber.lKey and rewrites all copies. Get
 * decodes from three matching consecutive copies; otherwise it calls
 * SecurityNumber.MemoryControlDetective and returns -9999999. The conversion, increment and
 * comparison operators go through Get and Set, so they act on the decoded float.
 */
using UnityEngine;

//////////////////////////////////////////////////////
// 2012.06.26 
// 1. 소제: 해킹방지 변수 ( 공격력, 방어력 사용 )
// 2. 사용방법
//	  - 선언 : Xfloat a = 0;
//    - 연산 : a += 3; 
//    - 참조 : a * 100; 
//////////////////////////////////////////////////////

public class Xfloat
{
    //=========================================================
    // 실제 사용 변수.
    //---------------------------------------------------------
    public long[] _value;
    public long[] _encValue;
	//=========================================================

    public long _key = 1000;
	
    /// <summary>
    /// This loop counter is shared by Set and Get.
    /// </summary>
    int i;

    // 생성
    public Xfloat( float v )
    {
        SecurityNumber.RegisterUnsearchableFloat( this );

        _value = new long[ 4 ];
        _encValue = new long[ 4 ];

        Set( v );
    }

    public void Set( float v )
    {
        _key = SecurityNumber.lKey;
		for ( i=0; i<4; i++ )
        {
            // Scaling by 1000 and casting truncates toward zero: 2.5f stores 2500, while 0.0007f
            // stores 0 and reads back as 0.
            _value[ i ] = (long)( v * 1000 );
            _encValue[ i ] = _value[ i ] ^ _key;
        }
    }

    public float Get()
    {
        // Checks copies 0 to 2, then 1 to 3, so a value is still returned when only the first or
        // only the last copy disagrees. Decoding uses the key saved by the last Set.
        for ( i=2; i<4; i++ )
        {
            if ( _encValue[ (i-2) ] == _encValue[ (i-1) ] && _encValue[ (i-1) ] == _encValue[ (i) ] )
				return (float)( _encValue[(i)] ^ _key ) * 0.001f;                
        }
        
        SecurityNumber.MemoryControlDetective();
        return -9999999.0f;
    }

    // 더하기
    public void Add( float addValue )
    {
        Set( Get() + addValue );
    }

    public override string ToString() { return string.Empty + (float)this; }

    /// <summary>
    /// Equals compares references, because obj is typed as object, while == compares decoded
    /// values. GetHashCode returns the same value for every instance.
    /// </summary>
    public override bool Equals( object obj ) { return ( obj == this ); }
    public override int GetHashCode() { return 0; }

    /// <summary>
    /// Every explicit cast logs an error but still returns a new instance.
    /// </summary>
    public static explicit operator Xfloat( float v )
    {
        Debug.LogError( "XFLOAT new Warning" );
        return new Xfloat( v );
    }

    public static implicit operator float (Xfloat sValue) { return sValue.Get(); }

    /// <summary>
    /// These operators change this instance in place and return it.
    /// </summary>
    public static Xfloat operator ++( Xfloat s1 ) { s1.Set( s1.Get() + 1 ); return s1; }
    public static Xfloat operator --( Xfloat s1 ) { s1.Set( s1.Get() - 1 ); return s1; }

    /// <summary>
    /// Xfloat끼리 비교
    /// </summary>
    public static bool operator ==( Xfloat s1, Xfloat s2 ) { return s1.Get() == s2.Get(); }
    /// <summary>
    /// Each comparison calls Get on its Xfloat operands, so a null operand throws
    /// NullReferenceException.
    /// </summary>
    public static bool operator !=( Xfloat s1, Xfloat s2 ) { return !( s1.Get() == s2.Get() ); }

    public static bool operator ==(float s1, Xfloat s2) { return s1 == s2.Get(); }
    public static bool operator !=(float s1, Xfloat s2) { return !(s1 == s2.Get()); }

    public static bool operator ==( Xfloat s1, float s2 ) { return s1.Get() == s2; }
    public static bool operator !=( Xfloat s1, float s2 ) { return !( s1.Get() == s2 ); }

    public static bool operator <( Xfloat s1, Xfloat s2 ) { return s1.Get() < s2.Get(); }
    public static bool operator >( Xfloat s1, Xfloat s2 ) { return s1.Get() > s2.Get(); }

    public static bool operator <( float s1, Xfloat s2 ) { return s1 < s2.Get(); }
    public static bool operator >( float s1, Xfloat s2 ) { return s1 > s2.Get(); }

    public static bool operator <( Xfloat s1, float s2 ) { return s1.Get() < s2; }
    public static bool operator >( Xfloat s1, float s2 ) { return s1.Get() > s2; }

    public static bool operator <=( Xfloat s1, Xfloat s2 ) { return s1.Get() <= s2.Get(); }
    public static bool operator >=( Xfloat s1, Xfloat s2 ) { return s1.Get() >= s2.Get(); }

    public static bool operator <=( float s1, Xfloat s2 ) { return s1 <= s2.Get(); }
    public static bool operator >=( float s1, Xfloat s2 ) { return s1 >= s2.Get(); }

    public static bool operator <=( Xfloat s1, float s2 ) { return s1.Get() <= s2; }
    public static bool operator >=( Xfloat s1, float s2 ) { return s1.Get() >= s2; }
}
