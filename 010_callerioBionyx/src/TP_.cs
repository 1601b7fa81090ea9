/*
 * Defines a touch panel class on TPBase that is built around a given EBEngine. Its public signal
 * fields carry SigAttr numbers. The constructor registers eight SO_DAS objects in the inherited
 * SOs collection and keeps each one in a readonly field. After binding, BindCompleted runs
 * BindCompleted0 and then reads each of those fields in its own try block, and failures in both
 * steps are logged through AM.Ex instead of being thrown.
 */
using TalraTix;
using TalraTix.DAS;
using Crestron.SimplSharp.CrestronIO;
using System;

namespace callerioBionyx
{
	public class TP_ : TPBase
	{
		#region Sigs

		[SigAttr(  50U )] public Sig2D           pop_main;
		[SigAttr(  51U )] public Sig2D           pop_rules;
		[SigAttr(  52U )] public Sig2D           pop_users;
		[SigAttr(  53U )] public Sig2D           pop_edit_rule;

		[SigAttr(  54U )] public Sig2DFB         all_fingers;
		[SigAttr(  55U )] public Sig2D           fingers_en;

		/// <summary>
		/// These serial signals reuse numbers 50 and 51, which the digital fields above already
		/// use; the declared field types differ.
		/// </summary>
		[SigAttr(  50U )] public Sig2S           cur_fun_lbl;
		[SigAttr(  51U )] public Sig2S           cur_rule_lbl;

		#endregion


		#region Ctor
		readonly EBEngine eng;

		public TP_( EBEngine eng )
			: base( "[TP00]", "[TP00]", TPBase.Types.CrestronApp, 3, "callerioBionyx-iPadX.sgd", "callerioBionyx-iPad" )
		{
			// An exception here is logged, not thrown, so the object is still built, and any SO
			// field not yet assigned when it occurs stays null.
			try
			{
				this.eng    = eng;

				// The second argument rises from 1 to 8 in the order the objects are added to SOs.
				SOs.Add( so_scans      = new SO_DAS( this,  1, 21, 'D', 0U, 0, 1 ) );
				SOs.Add( so_funs       = new SO_DAS( this,  2,100, 'D', 0U, 0, 0 ) );
				SOs.Add( so_add_rules  = new SO_DAS( this,  3, 21, 'D', 0U, 0, 1 ) );
				SOs.Add( so_edit_rules = new SO_DAS( this,  4, 21, 'D', 0U, 0, 1 ) );
				SOs.Add( so_edit_save  = new SO_DAS( this,  5,  3, 'D', 0U, 0, 0 ) );
				SOs.Add( so_edit_finger= new SO_DAS( this,  6,  5, 'R', 2U, 0, 1 ) );

				SOs.Add( so_users      = new SO_DAS( this,  7, 21, 'D', 0U, 0, 1 ) );
				SOs.Add( so_edit_user  = new SO_DAS( this,  8,  3, 'R', 2U, 0, 3 ) );
			}
			catch( Exception ex )
			{
				AM.Ex( ex, $"{this}()" );
			}
		}


		public readonly SO_DAS so_scans;
		public readonly SO_DAS so_funs;
		public readonly SO_DAS so_add_rules;
		public readonly SO_DAS so_edit_rules;
		public readonly SO_DAS so_edit_save;
		public readonly SO_DAS so_edit_finger;

		public readonly SO_DAS so_users;
		public readonly SO_DAS so_edit_user;

		public override void BindCompleted()
		{
			try
			{
				// BindCompleted0 runs before any of the SO fields are read.
				BindCompleted0();

				try					{ var o = so_scans;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_scans" ); }

				try					{ var o = so_funs;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_funs" ); }

				try					{ var o = so_users;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_users" ); }

				try					{ var o = so_add_rules;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_add_rules" ); }

				try					{ var o = so_edit_rules;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_edit_rules" ); }

				try					{ var o = so_edit_save;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_edit_save" ); }

				try					{ var o = so_edit_finger;				}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_edit_finger" ); }

				try					{ var o = so_edit_user;					}
				catch( Exception ex )		{ AM.Ex( ex, $"{this}BindCompleted.so_edit_user" ); }
			}
			catch( Exception ex )
			{
				AM.Ex( ex, $"{this}.BindCompleted()" );
			}
		}

		#endregion // Ctor

		#region Voodoo

		readonly Sig2D toto = new Sig2D( "toto", 0 );
		/// <summary>
		/// The welcome-page signal is a local digital signal named toto with number 0, not one of
		/// the SigAttr fields.
		/// </summary>
		protected override ISig2 Page_Welcome_go => toto;
		/// <summary>
		/// IDAS_e.GetSigFields builds the signal field table from this instance each time the
		/// property is read.
		/// </summary>
		protected override System.Collections.Generic.KeyValuePair<int, System.Reflection.FieldInfo>[] SigFields => IDAS_e.GetSigFields( this );


		#endregion
	}
}
