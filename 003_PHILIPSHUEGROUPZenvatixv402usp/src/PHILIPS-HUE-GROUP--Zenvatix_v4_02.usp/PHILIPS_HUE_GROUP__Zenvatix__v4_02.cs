/*
 * Connects this module's digital, analog and string signals to one SPlusGroup object held in
 * G_GROUP. LogosSplusInitialize creates the signals and binds each input event to a handler.
 * LogosSimplSharpInitialize creates G_GROUP, and FunctionMain then subscribes five group events
 * and calls Initialise with the GROUPNAME parameter. Input handlers pass pushes and value changes
 * on to G_GROUP methods. The SETBRIGHTNESS, SETCOLOURTEMPK and SETCOLOUR levels act as an
 * interlock that decides which of the three lighting commands a value change sends. The group's
 * events come back through five handlers, which write the on/off, brightness and scene-name
 * outputs.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Zenvatix.SimplSharp.PhilipsHue.SPlus;

namespace UserModule_PHILIPS_HUE_GROUP__ZENVATIX__V4_02
{
    public class UserModuleClass_PHILIPS_HUE_GROUP__ZENVATIX__V4_02 : SplusObject
    {
        /// <summary>
        /// Static, so every instance of this module in the program shares one lock. FunctionMain
        /// enters and leaves it around each event subscription on G_GROUP.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        /// <summary>
        /// The single group object that every handler talks to. It is null until
        /// LogosSimplSharpInitialize runs, and the handlers and FunctionMain use it without a null
        /// check.
        /// </summary>
        Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup G_GROUP;
        
        ushort G_COUNT = 0;
        
        SplusNVRAM _SplusNVRAM;
        
        
        /// <summary>
        /// Runs each time BRIDGEID__DOLLAR__ changes and asks G_GROUP to refresh using the new
        /// text. The value it returns, cast to ushort, becomes ISREGISTERED. FunctionMain sets that
        /// output to 0 at start, so it stays low until the first bridge ID change.
        /// </summary>
        object BRIDGEID__DOLLAR___OnChange_0(object __EventInfo__)
        {
            SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
            try
            {
                // Every input handler below has this same shape: start an execution context from
                // the event args, do one piece of work, pass any exception to ObjectCatchHandler,
                // and always call ObjectFinallyHandler with the same args before returning this.
                SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
                
                
                __context__.SourceCodeLine = 114;
                ISREGISTERED.Value = (ushort) ( G_GROUP.Refresh( BRIDGEID__DOLLAR__ .ToSimplSharpString() ) ) ; 
                
                
            }
            catch(Exception __e__)
            {
                ObjectCatchHandler(__e__);
            }
            finally
            {
                ObjectFinallyHandler( __eI__ );
            }
            return this;
            
        }
        
    /// <summary>
    /// A GETSTATE push calls GetState and ignores any result. Whatever state it yields can reach
    /// the outputs only through the group event handlers that FunctionMain subscribes.
    /// </summary>
    object GETSTATE_OnPush_1(object __EventInfo__)
    {
        Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
            
            __context__.SourceCodeLine = 119;
            G_GROUP . GetState ( ) ; 
            
        }
        catch(Exception __e__)
        {
            ObjectCatchHandler(__e__);
        }
        finally
        {
            ObjectFinallyHandler( __eI__ );
        }
        return this;
    }
    
/// <summary>
/// ONOFF works as a held switch. A push turns the group on, and the matching release in
/// ONOFF_OnRelease_3 turns it off, so a short pulse gives a brief on followed by off.
/// </summary>
object ONOFF_OnPush_2(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 124;
        G_GROUP . SetOn ( ) ; 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

/// <summary>
/// Paired with ONOFF_OnPush_2. Releasing ONOFF always sends SetOff, whatever SETON or SETOFF did
/// while it was held.
/// </summary>
object ONOFF_OnRelease_3(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 129;
        G_GROUP . SetOff ( ) ; 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

/// <summary>
/// SETON and SETOFF are separate one-shot commands with no release handler, unlike ONOFF.
/// </summary>
object SETON_OnPush_4(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 134;
        G_GROUP . SetOn ( ) ; 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

object SETOFF_OnPush_5(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 139;
        G_GROUP . SetOff ( ) ; 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

/// <summary>
/// A rising edge on SETBRIGHTNESS sends the current BRIGHTNESS__POUND__ level, but only if
/// SETCOLOURTEMPK and SETCOLOUR are both low. For example, if SETCOLOUR is held high and
/// SETBRIGHTNESS is pushed, nothing is sent.
/// </summary>
object SETBRIGHTNESS_OnPush_6(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 144;
        // The nested TestForTrue and BoolToInt calls reduce to a plain boolean AND of the two
        // equality tests.
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOURTEMPK  .Value == 0 ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOUR  .Value == 0 ) ) ) ) ) 
            { 
            
            __context__.SourceCodeLine = 146;
            G_GROUP . SetBrightness ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ) ) ; 
            } 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

/// <summary>
/// A SETCOLOURTEMPK push sends the brightness together with COLOURTEMPK__POUND__. The same
/// interlock applies: SETBRIGHTNESS and SETCOLOUR must both be low.
/// </summary>
object SETCOLOURTEMPK_OnPush_7(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 152;
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt ( SETBRIGHTNESS  .Value == 0 ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOUR  .Value == 0 ) ) ) ) ) 
            { 
            
            __context__.SourceCodeLine = 154;
            G_GROUP . SetColourTempK ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ), (ushort)( COLOURTEMPK__POUND__  .UshortValue ) ) ; 
            } 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

/// <summary>
/// A SETCOLOUR push sends brightness, hue and saturation in one call, again only when the other two
/// mode inputs are low.
/// </summary>
object SETCOLOUR_OnPush_8(object __EventInfo__)
{
    Crestron.Logos.SplusObjects.SignalEventArgs __eI__ = (Crestron.Logos.SplusObjects.SignalEventArgs) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        __context__.SourceCodeLine = 160;
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt ( SETBRIGHTNESS  .Value == 0 ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOURTEMPK  .Value == 0 ) ) ) ) ) 
            { 
            
            __context__.SourceCodeLine = 162;
            G_GROUP . SetColour ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ), (ushort)( HUE__POUND__  .UshortValue ), (ushort)( SATURATION__POUND__  .UshortValue ) ) ; 
            } 
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
}

/// <summary>
/// Bound to BRIGHTNESS__POUND__ only. Handlers _11 and _12 are also bound to that input, so each
/// brightness change runs all three. Each one requires its own mode input high and the other two
/// low, so at most one of them sends. For example, with only SETCOLOURTEMPK high, a brightness
/// change is skipped here and in _12, and _11 calls SetColourTempK.
/// </summary>
object BRIGHTNESS__POUND___OnChange_9(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        
        __context__.SourceCodeLine = 168;
        // While only SETBRIGHTNESS is high, group brightness follows the analog input on every
        // change. If two mode inputs are high at once, none of the three handlers sends anything.
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt( Functions.TestForTrue ( Functions.BoolToInt ( SETBRIGHTNESS  .Value == 1 ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOURTEMPK  .Value == 0 ) ) ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOUR  .Value == 0 ) ) ) ) ) 
            { 
            
            __context__.SourceCodeLine = 170;
            G_GROUP . SetBrightness ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ) ) ; 
            } 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// Every change of FADETIME100MS__POUND__ goes unchanged to SetDurationTime. No other handler reads
/// this input, so that call is the only way its value reaches the group.
/// </summary>
object FADETIME100MS__POUND___OnChange_10(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        
        __context__.SourceCodeLine = 176;
        G_GROUP . SetDurationTime ( (ushort)( FADETIME100MS__POUND__  .UshortValue ) ) ; 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// Despite its name, this handler is bound to both BRIGHTNESS__POUND__ and COLOURTEMPK__POUND__.
/// While only SETCOLOURTEMPK is high, a change in either value resends both through SetColourTempK.
/// </summary>
object BRIGHTNESS__POUND___OnChange_11(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        
        __context__.SourceCodeLine = 181;
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt( Functions.TestForTrue ( Functions.BoolToInt ( SETBRIGHTNESS  .Value == 0 ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOURTEMPK  .Value == 1 ) ) ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOUR  .Value == 0 ) ) ) ) ) 
            { 
            
            __context__.SourceCodeLine = 183;
            G_GROUP . SetColourTempK ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ), (ushort)( COLOURTEMPK__POUND__  .UshortValue ) ) ; 
            } 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// Bound to BRIGHTNESS__POUND__, HUE__POUND__ and SATURATION__POUND__. While only SETCOLOUR is
/// high, a change in any of the three resends all three. For example, a hue change produces one
/// SetColour call with the current brightness, the new hue and the current saturation.
/// </summary>
object BRIGHTNESS__POUND___OnChange_12(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        
        __context__.SourceCodeLine = 189;
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt( Functions.TestForTrue ( Functions.BoolToInt ( SETBRIGHTNESS  .Value == 0 ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOURTEMPK  .Value == 0 ) ) ) ) && Functions.TestForTrue ( Functions.BoolToInt ( SETCOLOUR  .Value == 1 ) ) ) ) ) 
            { 
            
            __context__.SourceCodeLine = 191;
            G_GROUP . SetColour ( (ushort)( BRIGHTNESS__POUND__  .UshortValue ), (ushort)( HUE__POUND__  .UshortValue ), (ushort)( SATURATION__POUND__  .UshortValue ) ) ; 
            } 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// A new scene name is sent together with DYNAMICSCENES as it reads at this moment, so that digital
/// must already be at the wanted level when the name changes. Changing DYNAMICSCENES by itself
/// sends nothing, because it has no handler.
/// </summary>
object SCENENAME__DOLLAR___OnChange_13(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        
        __context__.SourceCodeLine = 197;
        G_GROUP . SetScene ( SCENENAME__DOLLAR__ .ToSimplSharpString() , (ushort)( DYNAMICSCENES  .Value ) ) ; 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// One handler serves all 20 SELECTSCENE inputs. Like the scene-name path, it sends the current
/// DYNAMICSCENES level with the choice.
/// </summary>
object SELECTSCENE_OnPush_14(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        ushort SOURCE = 0;
        
        __context__.SourceCodeLine = 203;
        // GetLastModifiedArrayIndex gives the position of the element that was pushed. The array
        // was filled at positions 1 to 20, so pushing the third input sends 3 to SetSceneByIndex.
        SOURCE = (ushort) ( Functions.GetLastModifiedArrayIndex( __eI__ ) ) ; 
        __context__.SourceCodeLine = 204;
        G_GROUP . SetSceneByIndex ( (ushort)( SOURCE ), (ushort)( DYNAMICSCENES  .Value ) ) ; 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// Works like the scene-name handler but for smart scenes, which take no DYNAMICSCENES flag.
/// </summary>
object SMARTSCENENAME__DOLLAR___OnChange_15(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        
        
        __context__.SourceCodeLine = 209;
        G_GROUP . SetSmartScene ( SMARTSCENENAME__DOLLAR__ .ToSimplSharpString() ) ; 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

object SELECTSMARTSCENE_OnPush_16(object __EventInfo__)
{
    SignalEventArgs __eI__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__eI__);
        ushort SOURCE = 0;
        
        __context__.SourceCodeLine = 215;
        // Uses the same index lookup as SELECTSCENE, so pushing the fifth SELECTSMARTSCENE input
        // sends 5.
        SOURCE = (ushort) ( Functions.GetLastModifiedArrayIndex( __eI__ ) ) ; 
        __context__.SourceCodeLine = 216;
        G_GROUP . SetSmartSceneByIndex ( (ushort)( SOURCE ) ) ; 
        
        
    }
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler( __eI__ );
    }
    return this;
    
}

/// <summary>
/// Runs when G_GROUP raises GroupSwitch. This and the other group event handlers have no catch
/// block, so an exception leaves the handler after ObjectFinallyHandler runs and reaches whatever
/// raised the event.
/// </summary>
public void ONGROUPSWITCH (object __sender__, Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroupEventArgs ARGS)
{
    Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup GROUPLAMP = (Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup) __sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        
        __context__.SourceCodeLine = 221;
        // ISON and ISOFF are always set as opposites. Any IsOn greater than zero counts as on, and
        // any other value counts as off.
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( ARGS.IsOn > 0 ) ) ) 
            { 
            
            __context__.SourceCodeLine = 223;
            ISON.Value = (ushort) ( 1 ) ; 
            
            __context__.SourceCodeLine = 224;
            ISOFF.Value = (ushort) ( 0 ) ; 
            } 
        
        else 
            { 
            
            __context__.SourceCodeLine = 228;
            ISON.Value = (ushort) ( 0 ) ; 
            
            __context__.SourceCodeLine = 229;
            ISOFF.Value = (ushort) ( 1 ) ; 
            } 
        
        
    }
    finally
    {
        ObjectFinallyHandler( );
    }
    
}

/// <summary>
/// Copies the reported group brightness, cast to ushort, to BRIGHTNESSFB__POUND__. This is the only
/// place that writes that output.
/// </summary>
public void ONGROUPBRIGHTNESS (object __sender__, Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroupEventArgs ARGS)
{
    Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup GROUPLAMP = (Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup) __sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        
        __context__.SourceCodeLine = 235;
        BRIGHTNESSFB__POUND__  .Value = (ushort) ( ARGS.Brightness ) ; 
        
        
    }
    finally
    {
        ObjectFinallyHandler( );
    }
    
}

/// <summary>
/// Writes the group's current scene name to SCENENAMEFB__DOLLAR__, the only writer of that output.
/// </summary>
public void ONGROUPSCENE (object __sender__, Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroupEventArgs ARGS)
{
    Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup GROUPLAMP = (Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup) __sender__;
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        
        __context__.SourceCodeLine = 240;
        SCENENAMEFB__DOLLAR__  .UpdateValue ( ARGS . SceneName  ) ; 
        
        
    }
    finally
    {
        ObjectFinallyHandler( );
    }
    
}

/// <summary>
/// Writes the scene name from ARGS to the SELECTEDSCENENAME__DOLLAR__ slot at the number in ARGS.
/// Numbers above 20 are dropped, because the array holds 20 outputs. For example, Num 4 updates
/// position 4, and Num 21 updates nothing.
/// </summary>
public void ONSCENENAME (object __sender__, Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusSceneNameArgs ARGS)
{
    Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup GROUPLAMP = (Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup) __sender__;
    ushort SCENENUMBER = 0;
    
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        
        __context__.SourceCodeLine = 246;
        SCENENUMBER = (ushort) ( ARGS.Num ) ; 
        __context__.SourceCodeLine = 247;
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( SCENENUMBER <= 20 ) ) ) 
            { 
            
            __context__.SourceCodeLine = 249;
            SELECTEDSCENENAME__DOLLAR__ [ SCENENUMBER]  .UpdateValue ( ARGS . SceneName  ) ; 
            } 
        
        
    }
    finally
    {
        ObjectFinallyHandler( );
    }
    
}

/// <summary>
/// Same as ONSCENENAME, but it fills SELECTEDSMARTSCENENAME__DOLLAR__ under the same limit of 20.
/// </summary>
public void ONSMARTSCENENAME (object __sender__, Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusSceneNameArgs ARGS)
{
    Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup GROUPLAMP = (Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup) __sender__;
    ushort SCENENUMBER = 0;
    
    try
    {
        SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
        
        
        __context__.SourceCodeLine = 256;
        SCENENUMBER = (ushort) ( ARGS.Num ) ; 
        __context__.SourceCodeLine = 257;
        if ( Functions.TestForTrue  ( Functions.BoolToInt ( SCENENUMBER <= 20 ) ) ) 
            { 
            
            __context__.SourceCodeLine = 259;
            SELECTEDSMARTSCENENAME__DOLLAR__ [ SCENENUMBER]  .UpdateValue ( ARGS . SceneName  ) ; 
            } 
        
        
    }
    finally
    {
        ObjectFinallyHandler( );
    }
    
}

/// <summary>
/// Start-up order: clear ISREGISTERED, subscribe the five group handlers, then call Initialise.
/// Because the handlers are attached first, any event the group raises from Initialise onward
/// already has a handler that reaches the outputs.
/// </summary>
public override object FunctionMain (object __obj__)
{
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        
        __context__.SourceCodeLine = 270;
        ISREGISTERED.Value = (ushort) ( 0 ) ; 
        
        __context__.SourceCodeLine = 272;
        
            try
            { 
            // Each subscription enters and leaves the shared static lock on its own. The
            // try/finally makes sure Leave runs even if the subscription throws.
            g_criticalSection.Enter(); 
            G_GROUP.GroupSwitch += new SPlusGroupEventHandler(ONGROUPSWITCH); 
            } 
        
        finally
        { 
        g_criticalSection.Leave(); 
        } 
        
        
        __context__.SourceCodeLine = 273;
        
            try
            { 
            g_criticalSection.Enter(); 
            G_GROUP.GroupBrightness += new SPlusGroupEventHandler(ONGROUPBRIGHTNESS); 
            } 
        
        finally
        { 
        g_criticalSection.Leave(); 
        } 
        
        
        __context__.SourceCodeLine = 274;
        
            try
            { 
            g_criticalSection.Enter(); 
            G_GROUP.GroupScene += new SPlusGroupEventHandler(ONGROUPSCENE); 
            } 
        
        finally
        { 
        g_criticalSection.Leave(); 
        } 
        
        
        __context__.SourceCodeLine = 275;
        
            try
            { 
            g_criticalSection.Enter(); 
            G_GROUP.SceneName += new SPlusSceneNameHandler(ONSCENENAME); 
            } 
        
        finally
        { 
        g_criticalSection.Leave(); 
        } 
        
        
        __context__.SourceCodeLine = 276;
        
            try
            { 
            g_criticalSection.Enter(); 
            G_GROUP.SmartSceneName += new SPlusSceneNameHandler(ONSMARTSCENENAME); 
            } 
        
        finally
        { 
        g_criticalSection.Leave(); 
        } 
        
        
        __context__.SourceCodeLine = 278;
        // GROUPNAME is a parameter fixed when the module is configured. It is converted to a
        // SIMPL# string before being passed in.
        G_GROUP . Initialise ( GROUPNAME .ToSimplSharpString() ) ; 
        
        
    }
    
    catch(Exception __e__)
    {
        ObjectCatchHandler(__e__);
    }
    finally
    {
        ObjectFinallyHandler();
        }
    return __obj__;
    }

/// <summary>
/// Creates every signal object and registers it in the list for its kind under its index constant,
/// then binds input events to handlers. The bindings at the end refer to these objects, so they
/// must come after the creation steps.
/// </summary>
public override void LogosSplusInitialize()
{
    _SplusNVRAM = new SplusNVRAM( this );
    
    GETSTATE = new Crestron.Logos.SplusObjects.DigitalInput( GETSTATE__DigitalInput__, this );
    m_DigitalInputList.Add( GETSTATE__DigitalInput__, GETSTATE );
    
    ONOFF = new Crestron.Logos.SplusObjects.DigitalInput( ONOFF__DigitalInput__, this );
    m_DigitalInputList.Add( ONOFF__DigitalInput__, ONOFF );
    
    SETON = new Crestron.Logos.SplusObjects.DigitalInput( SETON__DigitalInput__, this );
    m_DigitalInputList.Add( SETON__DigitalInput__, SETON );
    
    SETOFF = new Crestron.Logos.SplusObjects.DigitalInput( SETOFF__DigitalInput__, this );
    m_DigitalInputList.Add( SETOFF__DigitalInput__, SETOFF );
    
    DYNAMICSCENES = new Crestron.Logos.SplusObjects.DigitalInput( DYNAMICSCENES__DigitalInput__, this );
    m_DigitalInputList.Add( DYNAMICSCENES__DigitalInput__, DYNAMICSCENES );
    
    SETBRIGHTNESS = new Crestron.Logos.SplusObjects.DigitalInput( SETBRIGHTNESS__DigitalInput__, this );
    m_DigitalInputList.Add( SETBRIGHTNESS__DigitalInput__, SETBRIGHTNESS );
    
    SETCOLOURTEMPK = new Crestron.Logos.SplusObjects.DigitalInput( SETCOLOURTEMPK__DigitalInput__, this );
    m_DigitalInputList.Add( SETCOLOURTEMPK__DigitalInput__, SETCOLOURTEMPK );
    
    SETCOLOUR = new Crestron.Logos.SplusObjects.DigitalInput( SETCOLOUR__DigitalInput__, this );
    m_DigitalInputList.Add( SETCOLOUR__DigitalInput__, SETCOLOUR );
    
    // InOutArray elements are filled at positions i+1, so they run from 1 to 20 while the signal
    // numbers start at the base constant. For example, SELECTSCENE position 1 is digital input 8
    // and position 20 is input 27.
    SELECTSCENE = new InOutArray<DigitalInput>( 20, this );
    for( uint i = 0; i < 20; i++ )
    {
        SELECTSCENE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( SELECTSCENE__DigitalInput__ + i, SELECTSCENE__DigitalInput__, this );
        m_DigitalInputList.Add( SELECTSCENE__DigitalInput__ + i, SELECTSCENE[i+1] );
    }
    
    SELECTSMARTSCENE = new InOutArray<DigitalInput>( 20, this );
    for( uint i = 0; i < 20; i++ )
    {
        SELECTSMARTSCENE[i+1] = new Crestron.Logos.SplusObjects.DigitalInput( SELECTSMARTSCENE__DigitalInput__ + i, SELECTSMARTSCENE__DigitalInput__, this );
        m_DigitalInputList.Add( SELECTSMARTSCENE__DigitalInput__ + i, SELECTSMARTSCENE[i+1] );
    }
    
    ISREGISTERED = new Crestron.Logos.SplusObjects.DigitalOutput( ISREGISTERED__DigitalOutput__, this );
    m_DigitalOutputList.Add( ISREGISTERED__DigitalOutput__, ISREGISTERED );
    
    ISON = new Crestron.Logos.SplusObjects.DigitalOutput( ISON__DigitalOutput__, this );
    m_DigitalOutputList.Add( ISON__DigitalOutput__, ISON );
    
    ISOFF = new Crestron.Logos.SplusObjects.DigitalOutput( ISOFF__DigitalOutput__, this );
    m_DigitalOutputList.Add( ISOFF__DigitalOutput__, ISOFF );
    
    BRIGHTNESS__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( BRIGHTNESS__POUND____AnalogSerialInput__, this );
    m_AnalogInputList.Add( BRIGHTNESS__POUND____AnalogSerialInput__, BRIGHTNESS__POUND__ );
    
    HUE__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( HUE__POUND____AnalogSerialInput__, this );
    m_AnalogInputList.Add( HUE__POUND____AnalogSerialInput__, HUE__POUND__ );
    
    SATURATION__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( SATURATION__POUND____AnalogSerialInput__, this );
    m_AnalogInputList.Add( SATURATION__POUND____AnalogSerialInput__, SATURATION__POUND__ );
    
    COLOURTEMPK__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( COLOURTEMPK__POUND____AnalogSerialInput__, this );
    m_AnalogInputList.Add( COLOURTEMPK__POUND____AnalogSerialInput__, COLOURTEMPK__POUND__ );
    
    FADETIME100MS__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( FADETIME100MS__POUND____AnalogSerialInput__, this );
    m_AnalogInputList.Add( FADETIME100MS__POUND____AnalogSerialInput__, FADETIME100MS__POUND__ );
    
    BRIGHTNESSFB__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( BRIGHTNESSFB__POUND____AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( BRIGHTNESSFB__POUND____AnalogSerialOutput__, BRIGHTNESSFB__POUND__ );
    
    // The 100 passed to each StringInput sets the largest string that input holds.
    SCENENAME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( SCENENAME__DOLLAR____AnalogSerialInput__, 100, this );
    m_StringInputList.Add( SCENENAME__DOLLAR____AnalogSerialInput__, SCENENAME__DOLLAR__ );
    
    SMARTSCENENAME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( SMARTSCENENAME__DOLLAR____AnalogSerialInput__, 100, this );
    m_StringInputList.Add( SMARTSCENENAME__DOLLAR____AnalogSerialInput__, SMARTSCENENAME__DOLLAR__ );
    
    BRIDGEID__DOLLAR__ = new Crestron.Logos.SplusObjects.StringInput( BRIDGEID__DOLLAR____AnalogSerialInput__, 100, this );
    m_StringInputList.Add( BRIDGEID__DOLLAR____AnalogSerialInput__, BRIDGEID__DOLLAR__ );
    
    SCENENAMEFB__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( SCENENAMEFB__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( SCENENAMEFB__DOLLAR____AnalogSerialOutput__, SCENENAMEFB__DOLLAR__ );
    
    SELECTEDSCENENAME__DOLLAR__ = new InOutArray<StringOutput>( 20, this );
    for( uint i = 0; i < 20; i++ )
    {
        SELECTEDSCENENAME__DOLLAR__[i+1] = new Crestron.Logos.SplusObjects.StringOutput( SELECTEDSCENENAME__DOLLAR____AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( SELECTEDSCENENAME__DOLLAR____AnalogSerialOutput__ + i, SELECTEDSCENENAME__DOLLAR__[i+1] );
    }
    
    SELECTEDSMARTSCENENAME__DOLLAR__ = new InOutArray<StringOutput>( 20, this );
    for( uint i = 0; i < 20; i++ )
    {
        SELECTEDSMARTSCENENAME__DOLLAR__[i+1] = new Crestron.Logos.SplusObjects.StringOutput( SELECTEDSMARTSCENENAME__DOLLAR____AnalogSerialOutput__ + i, this );
        m_StringOutputList.Add( SELECTEDSMARTSCENENAME__DOLLAR____AnalogSerialOutput__ + i, SELECTEDSMARTSCENENAME__DOLLAR__[i+1] );
    }
    
    GROUPNAME = new Crestron.Logos.SplusObjects.StringParameter( GROUPNAME__Parameter__, this );
    m_ParameterList.Add( GROUPNAME__Parameter__, GROUPNAME );
    
    
    // BRIGHTNESS__POUND__ gets three handlers, COLOURTEMPK__POUND__ shares one of them, and
    // HUE__POUND__ and SATURATION__POUND__ share another. This is how the mode interlock covers
    // every value input.
    BRIDGEID__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( BRIDGEID__DOLLAR___OnChange_0, false ) );
    GETSTATE.OnDigitalPush.Add( new InputChangeHandlerWrapper( GETSTATE_OnPush_1, false ) );
    ONOFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( ONOFF_OnPush_2, false ) );
    ONOFF.OnDigitalRelease.Add( new InputChangeHandlerWrapper( ONOFF_OnRelease_3, false ) );
    SETON.OnDigitalPush.Add( new InputChangeHandlerWrapper( SETON_OnPush_4, false ) );
    SETOFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( SETOFF_OnPush_5, false ) );
    SETBRIGHTNESS.OnDigitalPush.Add( new InputChangeHandlerWrapper( SETBRIGHTNESS_OnPush_6, false ) );
    SETCOLOURTEMPK.OnDigitalPush.Add( new InputChangeHandlerWrapper( SETCOLOURTEMPK_OnPush_7, false ) );
    SETCOLOUR.OnDigitalPush.Add( new InputChangeHandlerWrapper( SETCOLOUR_OnPush_8, false ) );
    BRIGHTNESS__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_9, false ) );
    FADETIME100MS__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( FADETIME100MS__POUND___OnChange_10, false ) );
    BRIGHTNESS__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_11, false ) );
    COLOURTEMPK__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_11, false ) );
    BRIGHTNESS__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_12, false ) );
    HUE__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_12, false ) );
    SATURATION__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( BRIGHTNESS__POUND___OnChange_12, false ) );
    SCENENAME__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( SCENENAME__DOLLAR___OnChange_13, false ) );
    // All 20 scene-select inputs share one handler, which tells them apart with
    // GetLastModifiedArrayIndex.
    for( uint i = 0; i < 20; i++ )
        SELECTSCENE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( SELECTSCENE_OnPush_14, false ) );
        
    SMARTSCENENAME__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( SMARTSCENENAME__DOLLAR___OnChange_15, false ) );
    for( uint i = 0; i < 20; i++ )
        SELECTSMARTSCENE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( SELECTSMARTSCENE_OnPush_16, false ) );
        
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
    }

/// <summary>
/// Creates G_GROUP. Every handler and FunctionMain use it without a null check, so they depend on
/// this having run first.
/// </summary>
public override void LogosSimplSharpInitialize()
{
    G_GROUP  = new Zenvatix.SimplSharp.PhilipsHue.SPlus.SPlusGroup();
    
    
}

/// <summary>
/// Only passes the instance name, reference ID and string encoding on to SplusObject.
/// </summary>
public UserModuleClass_PHILIPS_HUE_GROUP__ZENVATIX__V4_02 (string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType) : base(InstanceName, ReferenceID, nEncodingType) {}



/// <summary>
/// Returns 1 for null and 0 otherwise, giving an integer truth value instead of a bool.
/// </summary>
public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }




/// <summary>
/// Thin wrapper over CEvent whose Reset, Set and Wait return 1 or 0 instead of a bool. The new
/// keyword hides the base members, so these int versions are used only when the object is called
/// through this type.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() {}
    public new void Close() { base.Close(); }
    public new int Reset() { return base.Reset() ? 1 : 0; }
    public new int Set() { return base.Set() ? 1 : 0; }
    public new int Wait( int timeOutInMs ){ return base.Wait( timeOutInMs ) ? 1 : 0; }
    
    
}

/// <summary>
/// The same int-for-bool wrapping over CMutex: WaitForMutex returns 1 on success and 0 otherwise.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() {}
    public new void Close() { base.Close(); }
    public new void ReleaseMutex() { base.ReleaseMutex(); }
    public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
}

/// <summary>
/// NVRAM structure with no members. LogosSplusInitialize populates it and assigns it to NVRAM.
/// </summary>
[Crestron.Logos.SplusObjects.SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) { }
    

}


/// <summary>
/// Signal numbers. Each kind of signal counts from its own base, so SELECTSCENE takes digital
/// inputs 8 to 27 and SELECTSMARTSCENE takes 28 to 47.
/// </summary>
const uint GETSTATE__DigitalInput__ = 0;
const uint ONOFF__DigitalInput__ = 1;
const uint SETON__DigitalInput__ = 2;
const uint SETOFF__DigitalInput__ = 3;
const uint DYNAMICSCENES__DigitalInput__ = 4;
const uint SETBRIGHTNESS__DigitalInput__ = 5;
const uint SETCOLOURTEMPK__DigitalInput__ = 6;
const uint SETCOLOUR__DigitalInput__ = 7;
const uint SELECTSCENE__DigitalInput__ = 8;
const uint SELECTSMARTSCENE__DigitalInput__ = 28;
/// <summary>
/// Digital outputs have their own numbering starting at 0: ISREGISTERED, ISON, ISOFF.
/// </summary>
const uint ISREGISTERED__DigitalOutput__ = 0;
const uint ISON__DigitalOutput__ = 1;
const uint ISOFF__DigitalOutput__ = 2;
/// <summary>
/// Analog and string inputs share one numbering: the analog inputs take 0 to 4 and the string
/// inputs continue at 5 to 7.
/// </summary>
const uint BRIGHTNESS__POUND____AnalogSerialInput__ = 0;
const uint HUE__POUND____AnalogSerialInput__ = 1;
const uint SATURATION__POUND____AnalogSerialInput__ = 2;
const uint COLOURTEMPK__POUND____AnalogSerialInput__ = 3;
const uint FADETIME100MS__POUND____AnalogSerialInput__ = 4;
/// <summary>
/// Analog and string outputs also share one numbering: BRIGHTNESSFB at 0, SCENENAMEFB at 1,
/// SELECTEDSCENENAME at 2 to 21 and SELECTEDSMARTSCENENAME at 22 to 41.
/// </summary>
const uint BRIGHTNESSFB__POUND____AnalogSerialOutput__ = 0;
const uint SCENENAME__DOLLAR____AnalogSerialInput__ = 5;
const uint SMARTSCENENAME__DOLLAR____AnalogSerialInput__ = 6;
const uint BRIDGEID__DOLLAR____AnalogSerialInput__ = 7;
const uint SCENENAMEFB__DOLLAR____AnalogSerialOutput__ = 1;
const uint SELECTEDSCENENAME__DOLLAR____AnalogSerialOutput__ = 2;
const uint SELECTEDSMARTSCENENAME__DOLLAR____AnalogSerialOutput__ = 22;

const uint GROUPNAME__Parameter__ = 10;

/// <summary>
/// These signal objects are null until LogosSplusInitialize creates them.
/// </summary>
DigitalInput GETSTATE;
DigitalInput ONOFF;
DigitalInput SETON;
DigitalInput SETOFF;
DigitalInput DYNAMICSCENES;
DigitalInput SETBRIGHTNESS;
DigitalInput SETCOLOURTEMPK;
DigitalInput SETCOLOUR;
InOutArray<DigitalInput> SELECTSCENE;
InOutArray<DigitalInput> SELECTSMARTSCENE;
DigitalOutput ISREGISTERED;
DigitalOutput ISON;
DigitalOutput ISOFF;
/// <summary>
/// The lighting handlers read these analog inputs through UshortValue when each event fires, so a
/// command always carries their latest levels rather than stored copies.
/// </summary>
AnalogInput BRIGHTNESS__POUND__;
AnalogInput HUE__POUND__;
AnalogInput SATURATION__POUND__;
AnalogInput COLOURTEMPK__POUND__;
AnalogInput FADETIME100MS__POUND__;
AnalogOutput BRIGHTNESSFB__POUND__;
/// <summary>
/// String inputs. Each change of one of them triggers its handler directly: a scene name, a smart
/// scene name, or a bridge refresh.
/// </summary>
StringInput SCENENAME__DOLLAR__;
StringInput SMARTSCENENAME__DOLLAR__;
StringInput BRIDGEID__DOLLAR__;
StringOutput SCENENAMEFB__DOLLAR__;
InOutArray<StringOutput> SELECTEDSCENENAME__DOLLAR__;
InOutArray<StringOutput> SELECTEDSMARTSCENENAME__DOLLAR__;
StringParameter GROUPNAME;

}

}
