/*
 * Defines two-way AutoMapper maps between the Kafka interface DTOs and their Grpc counterparts.
 * Plain types and the partitioner enum map directly. Each DTO base type maps to a Grpc OneOf
 * wrapper, and each MapInheritorProperty call pairs one wrapper property with one concrete DTO
 * subtype.
 */
using AutoMapper;
using AutoMapper.Extensions.EnumMapping;
using DORSANEX.Interface.Kafka.Contracts.Dto;
using Lanlafen.DORSANEX.Common;

namespace DORSANEX.Interface.Kafka.Contracts;

public class KafkaInterfaceGrpcMapProfile : Profile
{
	public KafkaInterfaceGrpcMapProfile()
	{
		// ReverseMap adds the Grpc-to-DTO direction, so a change to either type must still map
		// both ways.
		CreateMap<KafkaInterfaceConfiguration, Grpc.KafkaInterfaceConfiguration>()
			.ReverseMap();
		CreateMap<KafkaBrokerTls, Grpc.KafkaBrokerTls>()
			.ReverseMap();
		CreateMap<KafkaQoS, Grpc.KafkaQoS>()
			.ReverseMap();
		CreateMap<KafkaBuffer, Grpc.KafkaBuffer>()
			.ReverseMap();
		// MapByName(false) matches enum members by name, case-sensitively, rather than by numeric
		// value. Renaming a member on one side breaks the map; reordering members does not.
		CreateMap<KafkaPartitioner, Grpc.KafkaPartitionerEnum>()
			.ConvertUsingEnumMapping(opt =>
			{
				opt.MapByName(false);
			})
			.ReverseMap();
		// The From selector picks the wrapper property, and To names the DTO subtype it
		// corresponds to. Only the X509 store variant is paired here.
		this.CreateMapWithInheritance<KafkaCaCertificate, Grpc.KafkaCaCertificateOneOf>()
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaCaX509Store>(s => s.X509Store)
				.To<KafkaCaX509Store>());
		// Four protocol variants are paired, and a new protocol needs its own pairing here.
		this.CreateMapWithInheritance<KafkaSecurityProtocol, Grpc.KafkaSecurityProtocolOneOf>()
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaSslSecurityProtocol>(s => s.Ssl)
				.To<KafkaSsl>())
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaSaslPlaintextSecurityProtocol>(s => s.SaslPlaintext)
				.To<KafkaSaslPlaintext>())
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaSaslSslSecurityProtocol>(s => s.SaslSsl)
				.To<KafkaSaslSsl>())
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaPlaintextSecurityProtocol>(s => s.Plaintext)
				.To<KafkaPlaintext>()
			);
		this.CreateMapWithInheritance<KafkaSaslMechanism, Grpc.KafkaSaslMechanismOneOf>()
			.MapInheritorProperty(x =>
				x.From(s => s.Plain)
				.To<KafkaSaslPlainMechanism>())
			.MapInheritorProperty(x =>
				x.From(s => s.Sha256)
				.To<KafkaSaslScramSha256Mechanism>())
			.MapInheritorProperty(x =>
				x.From(s => s.Sha512)
				.To<KafkaSaslScramSha512Mechanism>());
		this.CreateMapWithInheritance<KafkaProducerTls, Grpc.KafkaProducerTlsOneOf>()
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaX509Store>(s => s.X509Store)
				.To<KafkaX509Store>());
		this.CreateMapWithInheritance<KafkaAuthentication, Grpc.KafkaAuthenticationOneOf>()
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaAnonymousAuthentication>(s => s.Anonymous)
				.To<Dto.KafkaAnonymousAuthentication>())
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaDelegationTokenAuthentication>(s => s.DelegationToken)
				.To<Dto.KafkaDelegationTokenAuthentication>())
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaMtlsAuthentication>(s => s.Mtls)
				.To<Dto.KafkaMtlsAuthentication>());
		// Unlike KafkaAuthentication, this maps only the anonymous and delegation-token variants,
		// with no mTLS pairing.
		this.CreateMapWithInheritance<KafkaSimpleAuthentication, Grpc.KafkaSimpleAuthenticationOneOf>()
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaAnonymousAuthentication>(s => s.Anonymous)
				.To<Dto.KafkaAnonymousAuthentication>())
			.MapInheritorProperty(x =>
				x.From<Grpc.KafkaDelegationTokenAuthentication>(s => s.DelegationToken)
				.To<Dto.KafkaDelegationTokenAuthentication>());
	}
}
