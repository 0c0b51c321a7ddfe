/*
 * A Crestron SIMPL+ user module that drives a Philips Hue bridge through the `SPlusBridge` object
 * held in `G_BRIDGE`. `LogosSplusInitialize` creates the module's digital inputs, digital output,
 * string output and string parameters and hooks handlers to the inputs, while
 * `LogosSimplSharpInitialize` creates the bridge object those handlers call. A push on INITIALISE
 * hands the BRIDGEADDRESS and OFFLINEKEY parameters to the bridge, and a push on REPAIR asks it to
 * re-pair. Both then call `SETREGISTERED`, which publishes the registration state and bridge id.
 * The DEBUG input's level switches bridge debugging on and off, and `FunctionMain` applies it once
 * at startup.
 */
using System;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using Zenvatix.SimplSharp.PhilipsHue.SPlus;
using Crestron.Logos.SplusLibrary;

namespace UserModule_PHILIPS_HUE_BRIDGE__ZENVATIX__V4_02
{
    public class UserModuleClass_PHILIPS_HUE_BRIDGE__ZENVATIX__V4_02 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Join indices that key each signal in its list. Inputs, outputs and the string output
        /// each start at 0, while the two parameters use 10 and 11.
        /// </summary>
        const uint INITIALISE__DigitalInput__ = 0;
        const uint REPAIR__DigitalInput__ = 1;
        const uint DEBUG__DigitalInput__ = 2;
        const uint ISREGISTERED__DigitalOutput__ = 0;
        const uint BRIDGEID__DOLLAR____AnalogSerialOutput__ = 0;
        const uint BRIDGEADDRESS__Parameter__ = 10;
        const uint OFFLINEKEY__Parameter__ = 11;
        
        
        DigitalInput INITIALISE;
        DigitalInput REPAIR;
        DigitalInput DEBUG;
        DigitalOutput ISREGISTERED;
        StringOutput BRIDGEID__DOLLAR__;
        StringParameter BRIDGEADDRESS;
        StringParameter OFFLINEKEY;
        /// <summary>
        /// The single bridge object shared by every handler in this module. It is created in
        /// `LogosSimplSharpInitialize`.
        /// </summary>
        SPlusBridge G_BRIDGE ;
        /// <summary>
        /// Holds no members here. It is only created and assigned to `NVRAM` during initialisation.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base ( __caller__ ) {}
            
            
        }
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// These wrappers turn the base class's bool results into 1 or 0, the integer truth values
        /// this module's code tests with.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        /// <summary>
        /// Returns 1 for a null reference and 0 otherwise.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
        
        /// <summary>
        /// Copies the bridge's registration state to the outputs. When `IsRegistered()` returns 1,
        /// the bridge id goes through a 100-character ASCII string to BRIDGEID$, and then
        /// ISREGISTERED goes high. In any other case only ISREGISTERED is cleared, and BRIDGEID$
        /// keeps whatever value it last had.
        /// </summary>
        void SETREGISTERED (  SplusExecutionContext __context__ ) 
            { 
            CrestronString VAL; 
            VAL  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 100, this );
             
            __context__.SourceCodeLine = 106;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (G_BRIDGE.IsRegistered( ) == 1 ))  ) ) 
                { 
                __context__.SourceCodeLine = 108;
                // The id is read into the local string first, and that string is then written to
                // the output.
                VAL  .UpdateValue ( G_BRIDGE . GetBridgeId (  )  ) ; 
                __context__.SourceCodeLine = 109;
                BRIDGEID__DOLLAR__  .UpdateValue ( VAL  ) ; 
                __context__.SourceCodeLine = 110;
                ISREGISTERED . Value = (ushort) ( 1 ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 113;
                ISREGISTERED . Value = (ushort) ( 0 ) ; 
                } 
            
            
            } 
            
        /// <summary>
        /// Asks the bridge to re-pair, then refreshes ISREGISTERED and BRIDGEID$ so they show the
        /// state after the attempt.
        /// </summary>
        object REPAIR_OnPush_0 ( Object __EventInfo__ )
        
            { 
            // Any exception goes to `ObjectCatchHandler`, and `ObjectFinallyHandler` runs for the
            // event whether or not the body failed. The same pattern is used in each handler
            // below.
            try
            {
                SignalEventArgs __eventArgs__ = (SignalEventArgs)__EventInfo__;
                SplusExecutionContext __context__ = SplusThreadStartCode(__eventArgs__);
                __context__.SourceCodeLine = 121;
                G_BRIDGE . RePair ( ) ; 
                __context__.SourceCodeLine = 122;
                SETREGISTERED (  __context__  ) ; 
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __EventInfo__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Passes both parameters to the bridge as .NET strings, then publishes the resulting
    /// registration state through `SETREGISTERED`.
    /// </summary>
    object INITIALISE_OnPush_1 ( Object __EventInfo__ )
    
        { 
        try
        {
            SignalEventArgs __eventArgs__ = (SignalEventArgs)__EventInfo__;
            SplusExecutionContext __context__ = SplusThreadStartCode(__eventArgs__);
            __context__.SourceCodeLine = 127;
            G_BRIDGE . Initialise ( BRIDGEADDRESS  .ToSimplSharpString() , OFFLINEKEY  .ToSimplSharpString() ) ; 
            __context__.SourceCodeLine = 128;
            SETREGISTERED (  __context__  ) ; 
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __EventInfo__ ); }
        return this;
        
    }
    
/// <summary>
/// Together with `DEBUG_OnRelease_3`, this makes bridge debugging follow the DEBUG input: a push
/// sends 1 and a release sends 0.
/// </summary>
object DEBUG_OnPush_2 ( Object __EventInfo__ )

    { 
    try
    {
        SignalEventArgs __eventArgs__ = (SignalEventArgs)__EventInfo__;
        SplusExecutionContext __context__ = SplusThreadStartCode(__eventArgs__);
        __context__.SourceCodeLine = 133;
        G_BRIDGE . Debug ( (ushort)( 1 )) ; 
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __EventInfo__ ); }
    return this;
    
}

object DEBUG_OnRelease_3 ( Object __EventInfo__ )

    { 
    try
    {
        SignalEventArgs __eventArgs__ = (SignalEventArgs)__EventInfo__;
        SplusExecutionContext __context__ = SplusThreadStartCode(__eventArgs__);
        __context__.SourceCodeLine = 138;
        G_BRIDGE . Debug ( (ushort)( 0 )) ; 
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __EventInfo__ ); }
    return this;
    
}

/// <summary>
/// Waits until initialisation completes, then turns debugging on if DEBUG is already high. This
/// makes the debug state match an input that was held when the module started.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        __context__.SourceCodeLine = 148;
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 149;
        if ( Functions.TestForTrue  ( ( Functions.BoolToInt (DEBUG  .Value == 1))  ) ) 
            { 
            __context__.SourceCodeLine = 151;
            G_BRIDGE . Debug ( (ushort)( 1 )) ; 
            } 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
    
}

/// <summary>
/// Builds each signal, adds it to its list under the matching join constant, and then attaches the
/// event handlers. DEBUG is the only input with both a push handler and a release handler.
/// </summary>
public override void LogosSplusInitialize()
{
    SocketInfo __socketInfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketInfo__.ResolveHostName;
    _SplusNVRAM = new SplusNVRAM( this );
    
    INITIALISE = new DigitalInput( INITIALISE__DigitalInput__, this );
    m_DigitalInputList.Add( INITIALISE__DigitalInput__, INITIALISE );
    
    REPAIR = new DigitalInput( REPAIR__DigitalInput__, this );
    m_DigitalInputList.Add( REPAIR__DigitalInput__, REPAIR );
    
    DEBUG = new DigitalInput( DEBUG__DigitalInput__, this );
    m_DigitalInputList.Add( DEBUG__DigitalInput__, DEBUG );
    
    ISREGISTERED = new DigitalOutput( ISREGISTERED__DigitalOutput__, this );
    m_DigitalOutputList.Add( ISREGISTERED__DigitalOutput__, ISREGISTERED );
    
    BRIDGEID__DOLLAR__ = new StringOutput( BRIDGEID__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( BRIDGEID__DOLLAR____AnalogSerialOutput__, BRIDGEID__DOLLAR__ );
    
    BRIDGEADDRESS = new StringParameter( BRIDGEADDRESS__Parameter__, this );
    m_ParameterList.Add( BRIDGEADDRESS__Parameter__, BRIDGEADDRESS );
    
    OFFLINEKEY = new StringParameter( OFFLINEKEY__Parameter__, this );
    m_ParameterList.Add( OFFLINEKEY__Parameter__, OFFLINEKEY );
    
    
    REPAIR.OnDigitalPush.Add( new InputChangeHandlerWrapper( REPAIR_OnPush_0, false ) );
    INITIALISE.OnDigitalPush.Add( new InputChangeHandlerWrapper( INITIALISE_OnPush_1, false ) );
    DEBUG.OnDigitalPush.Add( new InputChangeHandlerWrapper( DEBUG_OnPush_2, false ) );
    DEBUG.OnDigitalRelease.Add( new InputChangeHandlerWrapper( DEBUG_OnRelease_3, false ) );
    
    // The NVRAM structure's attributes are populated before it is assigned to the base class's
    // `NVRAM`.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

/// <summary>
/// Creates the bridge object that the push handlers and `FunctionMain` call.
/// </summary>
public override void LogosSimplSharpInitialize()
{
    G_BRIDGE  = new SPlusBridge();
    
    
}

/// <summary>
/// Passes the instance name, reference id and string encoding straight to the base constructor.
/// </summary>
public UserModuleClass_PHILIPS_HUE_BRIDGE__ZENVATIX__V4_02 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}


}

}
